/*
 * Tutorial dialog that shows a message in either a left or a right speech bubble and can point an
 * arrow at a named scene object. Setup is called after OnShow, which clears both sides and hides
 * the arrow. UI targets, which have a RectTransform, get the arrow placed once in screen space.
 * Other objects are kept in _arrowObj and followed every frame by Update through the main camera.
 * Pressing next stops that tracking and marks the tutor step finished.
 */
using UnityEngine;
using UnityEngine.UI;

internal class TalkingHeadWnd : GuiScreen
{
    private Image _headLeft;
    private Image _bubbleLeft;
    private Text _msgLeft;
    private Image _headRight;
    private Image _bubbleRight;
    private Text _msgRight;
    private Image _arrow;
    private Transform _arrowObj;
    /// <summary>
    /// Added to the target position. It is kept in a field so Update can reuse it while tracking a
    /// world object.
    /// </summary>
    private Vector3 _arrowOffset;

    protected override void OnStart()
    {
        base.OnStart();

        _headLeft = GetChild<Image>("head0");
        _bubbleLeft = GetChild<Image>("bubble0");
        _msgLeft = GetChild<Text>("txt0");
        _headRight = GetChild<Image>("head1");
        _bubbleRight = GetChild<Image>("bubble1");
        _msgRight = GetChild<Text>("txt1");
        _arrow = GetChild<Image>("arrow");
    }

    protected override void OnShow()
    {
        base.OnShow();

        _headLeft.enabled = false;
        _bubbleLeft.gameObject.SetActive(false);
        _msgLeft.text = string.Empty;

        _headRight.enabled = false;
        _bubbleRight.gameObject.SetActive(false);
        _msgRight.text = string.Empty;
        _arrow.enabled = false;
    }

    public void Setup(bool left, string msg, string arrow, int dist, string side)
    {
        _headLeft.enabled = left;
        _bubbleLeft.gameObject.SetActive(left);
        // Only the chosen side gets the text. The other bubble is emptied, so text from an earlier
        // Setup does not show there.
        _msgLeft.text = left ? msg : string.Empty;

        _headRight.enabled = !left;
        _bubbleRight.gameObject.SetActive(!left);
        _msgRight.text =!left ?  msg : string.Empty;

        _arrow.enabled = !string.IsNullOrEmpty(arrow);
        if (_arrow.enabled)
        {
            // The Animator's dir float is reset to 0, pointing up, and set to 1 only when the side
            // is right.
            _arrow.GetComponent<Animator>().SetFloat("dir", 0);
            // If no object has this name, the arrow is enabled but stays where it was.
            var arrowGO = GameObject.Find(arrow);
            if (arrowGO != null)
            {
                if (arrowGO.GetComponent<RectTransform>()) {
                    // UI target: the offset is dist pixels up, or dist to the right when side is
                    // "right".
                    _arrowOffset = Vector3.up*dist;
                    if (side == "right") {
                        _arrowOffset = Vector2.right*dist;
                        _arrow.GetComponent<Animator>().SetFloat("dir", 1);
                    }
                    _arrow.transform.position = arrowGO.transform.position + _arrowOffset;
                }
                else
                {
                    // World target: the offset is a fixed 10 and dist is not used.
                    _arrowOffset = Vector3.up * 10;
                    if (side == "right")
                    {
                        _arrowOffset = Vector2.right * 10;
                        _arrow.GetComponent<Animator>().SetFloat("dir", 1);
                    }
                    _arrowObj = arrowGO.transform;
                    // WorldToScreenPoint returns pixel coordinates, and the arrow's position is
                    // set in that space.
                    _arrow.transform.position = Camera.main.WorldToScreenPoint(_arrowObj.position) + _arrowOffset;
                }

            }
        }
    }

    protected override void OnBtnClick(string btn, ClickAction action)
    {
        if (btn == "btn_next")
        {
            // Clearing the target stops Update from moving the arrow after the dialog moves on.
            _arrowObj = null;
            TutorAction.Finished = true;
        }
        base.OnBtnClick(btn, action);
    }

    private void Update()
    {
        if (_arrowObj != null) {

            _arrow.transform.position = Camera.main.WorldToScreenPoint(_arrowObj.position) + _arrowOffset;
        }
    }
}
