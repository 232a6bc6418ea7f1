/*
 * Lights one or two of four direction highlights each frame from the shared static axes in
 * Joystick. It picks vertical, horizontal or diagonal by comparing the two axis magnitudes.
 */
using UnityEngine;
using UnityEngine.UI;

class ArcadeJoystickView : ExtMonoBeh
{
    private Image _left;
    private Image _right;
    private Image _top;
    private Image _down;

    private void Awake()
    {
        _left = this.GetChild<Image>("left_on");
        _right = this.GetChild<Image>("right_on");
        _top = this.GetChild<Image>("top_on");
        _down = this.GetChild<Image>("down_on");
    }

    private void Update()
    {
        var ay = Mathf.Abs(Joystick.AxeY);
        var ax = Mathf.Abs(Joystick.AxeX);
        // When both axes are within 0.001 of zero, every highlight is turned off.
        if(Helper.IsEqual(ax, 0f, 0.001f) && Helper.IsEqual(ay, 0f, 0.001f))
        {
            _left.enabled = false;
            _right.enabled = false;
            _top.enabled = false;
            _down.enabled = false;
        }
        else if(ay > 1.5f * ax)
        {
            // An axis whose magnitude is more than 1.5 times the other counts as a pure direction:
            // with AxeY 1 and AxeX 0.5, 1 > 0.75, so only top lights.
            _left.enabled = false;
            _right.enabled = false;
            _top.enabled = Joystick.AxeY > 0;
            _down.enabled = Joystick.AxeY < 0;
        }
        else if (ax > 1.5f * ay)
        {
            _left.enabled = Joystick.AxeX < 0;
            _right.enabled = Joystick.AxeX > 0;
            _top.enabled = false;
            _down.enabled = false;
        }
        else
        {
            // Any other case is treated as a diagonal: AxeX 1 and AxeY 1 pass neither ratio test,
            // so right and top light together.
            _left.enabled = Joystick.AxeX < 0;
            _right.enabled = Joystick.AxeX > 0;
            _top.enabled = Joystick.AxeY > 0;
            _down.enabled = Joystick.AxeY < 0;
        }
    }
}
