/*
 * Shows a horizontally scrolling strip of map pictures over three parallax layers, and starts
 * either the first set or survival mode. OnStart collects the pictures, and their list order sets
 * their slots. OnShow lays them out around _selSet. Update turns mouse drags into Move calls and,
 * when idle, eases the most central picture back to x 0. The _wasDrag flag links Update and
 * OnBtnClick so that finishing a drag over a button does not also press it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

internal class MapWnd : GuiScreen
{
    private SetItem[] _sets;

    private bool _drag;
    private bool _wasDrag;

    private Vector3 _lastMousePos;

    private float _itemsDist = 500;

    private Transform _near;
    private Transform _middle;
    private Transform _far;

    private int _selSet = 0;

    private readonly List<MapPicContainer> _mapPics = new List<MapPicContainer>();

    public MapWnd()
    {
    }

    protected override void OnStart()
    {
        base.OnStart();

        MapPicContainer pic = this.GetChild<MapPicContainer>("action");

        if (pic != null)
        {
            _mapPics.Add(pic);
        }

        pic = this.GetChild<MapPicContainer>("task");

        if (pic != null)
        {
            _mapPics.Add(pic);
        }

        // Numbered pictures are found by probing map0, map1 and so on, and the search stops at the
        // first missing index, so any maps after a gap in the numbering are left out of the list.
        int i = 0;

        pic = this.GetChild<MapPicContainer>("map" + i);

        while (pic != null)
        {
            _mapPics.Add(pic);

            i++;
            pic = this.GetChild<MapPicContainer>("map" + i);
        }

        _sets = GetComponentsInChildren<SetItem>();
        _near = this.GetNode("node_near").transform;
        _middle = this.GetNode("node_middle").transform;
        _far = this.GetNode("node_far").transform;
    }

    protected override void OnShow()
    {
        base.OnShow();

        this.ShowNodes();

        for (int i = 0; i < _mapPics.Count; ++i)
        {
            // Example: with _selSet 2, picture 0 goes to x -1000, picture 2 to 0 and picture 3 to
            // 500, and only the selected picture gets Position 1.
            _mapPics[i].Position = i == _selSet ? 1 : 0;

            var t = _mapPics[i].transform.localPosition;

            t.x = _itemsDist * (i - _selSet);

            _mapPics[i].transform.localPosition = t;
        }

        foreach (SetItem item in _sets)
        {
            item.Setup();
        }
    }

    protected override void OnBtnClick(string btn, ClickAction action)
    {
        if (_wasDrag)
        {
            _wasDrag = false;
            return;
        }

        if (btn == "btn_play0")
        {
            GameData.Set = 0;
            this.SwitchScreen("checkpoints");
        }
        else if (btn == "btn_survival0")
        {
            GameData.Set = -1;
            GameData.Level = -1;
            GameData.IsSurvive = true;

            InterimContext.LoadScene("runner");
        }
        else
        {
            base.OnBtnClick(btn, action);
        }
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            _drag = true;
            _lastMousePos = Input.mousePosition;
        }

        if (_drag)
        {
            if (Input.GetMouseButton(0))
            {
                Vector3 delta = _lastMousePos - Input.mousePosition;

                if (!_wasDrag)
                {
                    // A press counts as a drag only after it moves more than 5% of the screen
                    // width horizontally from the press point (54 px on a 1080 px wide screen),
                    // because _lastMousePos is not updated until then.
                    _wasDrag = Mathf.Abs(delta.x) > 0.05f * Screen.width;
                }

                if (_wasDrag)
                {
                    // Move shifts the pictures by dist times 500, so a drag across the whole
                    // screen width scrolls 2.5 slots.
                    this.Move(2.5f * delta.x / Screen.width);
                    _lastMousePos = Input.mousePosition;
                }
            }
            else
            {
                _drag = false;

                // The flag is cleared 0.1 s after release rather than at once, so a button click
                // arriving within that time is still ignored by OnBtnClick.
                TimersManager.Add(new TweenWait(0.1f, x => _wasDrag = false));
            }
        }
        else
        {
            int max = 0;

            for (int i = 1; i < _mapPics.Count; ++i)
            {
                if (_mapPics[i].Position > _mapPics[max].Position)
                    max = i;
            }

            if (Mathf.Abs(_mapPics[max].transform.localPosition.x) > 15)
            {
                // Lerp clamps its factor to 0..1, so d is just plus or minus deltaTime toward
                // centring the picture, about 8 units a frame at 60 fps, and the easing stops once
                // the picture is within 15 units.
                float d = Mathf.Lerp(0, 1 * Mathf.Sign(_mapPics[max].transform.localPosition.x), Time.deltaTime);

                this.Move(d);
            }

            _selSet = max;
        }
    }

    private void Move(float dist)
    {
        Vector3 pos = _near.localPosition;
        // The background layers move 100, 50.5 and 20.2 units per unit of dist, against 500 for
        // the pictures, which gives the parallax depth.
        pos.x -= dist * 100;
        _near.localPosition = pos;

        pos = _middle.localPosition;
        pos.x -= dist * 50.5f;
        _middle.localPosition = pos;

        pos = _far.localPosition;
        pos.x -= dist * 20.2f;
        _far.localPosition = pos;

        for (int i = 0; i < _mapPics.Count; ++i)
        {
            var t = _mapPics[i].transform.localPosition;

            t.x -= dist * _itemsDist;

            _mapPics[i].transform.localPosition = t;

            // Position falls linearly with distance from the centre: x 0 gives 1, x 250 gives 0.5,
            // and x 500 or more gives 0.
            float alpha = Mathf.Abs(Mathf.RoundToInt(t.x) / _itemsDist);

            alpha = Mathf.Clamp(alpha, 0, 1);

            _mapPics[i].Position = 1 - alpha;
        }
    }
}
