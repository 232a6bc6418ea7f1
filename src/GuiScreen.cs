using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A screen made by ScreenManager, or a node: a direct child of a screen that is a screen or a plain
/// container, shown and hidden by it (a node may itself be a GuiScreen with nodes of its own). Each Button below whose nearest
/// GuiScreen is this one is wired, at the first show, to OnBtnClick with the button's object name
/// and its ClickAction; the bar of a TopPlacer (on its own object below the screen) wires its
/// buttons itself, so they are left out.
/// </summary>
public class GuiScreen : ExtMonoBeh
{
    /// <summary>
    /// An overlay: the screen beneath is not hidden when this one opens.
    /// </summary>
    public bool IsOver;

    /// <summary>
    /// The second word of the switch string.
    /// </summary>
    public string ShowTag { get; private set; }

    /// <summary>
    /// The third word of the switch string as a number.
    /// </summary>
    public int ShowParam { get; private set; }

    private bool _started;

    /// <summary>
    /// The nearest ScreenManager above.
    /// </summary>
    internal ScreenManager Manager
    {
        get { return Above<ScreenManager>(transform); }
    }

    /// <summary>
    /// The nearest GuiScreen above this one, or null for a screen that is no node.
    /// </summary>
    public GuiScreen Parent
    {
        get { return Above<GuiScreen>(transform.parent); }
    }

    /// <summary>
    /// Runs once, before the first OnShow.
    /// </summary>
    protected virtual void OnStart()
    {
    }

    /// <summary>
    /// Runs on every show, on coming back too.
    /// </summary>
    protected virtual void OnShow()
    {
    }

    public virtual void OnHide()
    {
        Visible = false;
    }

    public void SetShowParams(string tag, int param)
    {
        ShowTag = tag;
        ShowParam = param;
    }

    /// <summary>
    /// Shows the screen and calls OnShow, whether it is opened, come back to (back) or uncovered
    /// by a closing overlay (prevWasOver).
    /// </summary>
    public void Show(bool back, bool prevWasOver)
    {
        Visible = true;
        if (!_started)
        {
            _started = true;
            _ = Nodes;
            foreach (var button in GetComponentsInChildren<Button>(true))
                if (Owner(button.transform) == this)
                    button.onClick.AddListener(() => OnBtnClick(button.name, button.GetComponent<ClickAction>()));
            OnStart();
        }
        OnShow();
    }

    public void SwitchScreen(string args)
    {
        Manager.SwitchScreen(args);
    }

    /// <summary>
    /// The node of that name, or null.
    /// </summary>
    public GameObject GetNode(string name)
    {
        foreach (var node in Nodes)
            if (node.name == name)
                return node;
        return null;
    }

    /// <summary>
    /// The first node holding a T, or null.
    /// </summary>
    public T GetNode<T>() where T : Component
    {
        foreach (var node in Nodes)
        {
            var found = node.GetComponent<T>();
            if (found != null)
                return found;
        }
        return null;
    }

    /// <summary>
    /// Shows the node named by the first word of "name [tag [param]]"; a GuiScreen node gets tag
    /// and param as its ShowTag and ShowParam. Other nodes stay as they are.
    /// </summary>
    public void ShowNode(string args)
    {
        var words = args.Split(' ');
        var node = GetNode(words[0]);
        var screen = node.GetComponent<GuiScreen>();
        if (screen == null)
        {
            node.SetActive(true);
            return;
        }
        screen.SetShowParams(words.Length > 1 ? words[1] : string.Empty, words.Length > 2 ? Helper.Parse(words[2]) : 0);
        ShowNode(screen);
    }

    public void ShowNode(GuiScreen node)
    {
        node.Show(false, false);
    }

    public void HideNodes()
    {
        foreach (var node in Nodes)
            node.SetActive(false);
    }

    public void ShowNodes()
    {
        foreach (var node in Nodes)
        {
            var screen = node.GetComponent<GuiScreen>();
            if (screen != null)
                ShowNode(screen);
            else
                node.SetActive(true);
        }
    }

    /// <summary>
    /// Hides this node on the next frame.
    /// </summary>
    public void DelayedHideNode()
    {
        new TweenWait(0, _ => OnHide()).DoAlive();
    }

    /// <summary>
    /// Goes back one screen on the next frame.
    /// </summary>
    public void DelayedMoveBack()
    {
        new TweenWait(0, _ => Manager.MoveScreenBack(string.Empty)).DoAlive();
    }

    /// <summary>
    /// Switches screens on the next frame.
    /// </summary>
    public void DelayedSwitch(string args)
    {
        new TweenWait(0, _ => SwitchScreen(args)).DoAlive();
    }

    /// <summary>
    /// Plays the action's Sound ("click" when it names none), shows its Node, then switches to its
    /// Action; "_back_" on a node hides the node.
    /// </summary>
    protected virtual void OnBtnClick(string btn, ClickAction action)
    {
        Manager.PlaySound(action != null && !string.IsNullOrEmpty(action.Sound) ? action.Sound : "click");
        if (action == null)
            return;
        if (!string.IsNullOrEmpty(action.Node))
            ShowNode(action.Node);
        if (string.IsNullOrEmpty(action.Action))
            return;
        if (action.Action == "_back_" && Parent != null)
            OnHide();
        else
            SwitchScreen(action.Action);
    }

    private List<GameObject> _nodes;

    /// <summary>
    /// The direct children that are screens or plain containers, taken once, before OnStart can add
    /// components to them.
    /// </summary>
    private List<GameObject> Nodes
    {
        get
        {
            if (_nodes == null)
            {
                _nodes = new List<GameObject>();
                foreach (Transform child in transform)
                {
                    if (child.GetComponent<GuiScreen>() != null
                        || child.GetComponentsInChildren<Component>(true).Count(c => c.transform == child) == 1)
                        _nodes.Add(child.gameObject);
                }
            }
            return _nodes;
        }
    }

    private static T Above<T>(Transform t) where T : Component
    {
        for (; t != null; t = t.parent)
        {
            var found = t.GetComponent<T>();
            if (found != null)
                return found;
        }
        return null;
    }

    /// <summary>
    /// The GuiScreen a button at t reports to: the nearest one above, but none for a button inside
    /// a TopPlacer's object below that screen.
    /// </summary>
    private static GuiScreen Owner(Transform t)
    {
        for (; t != null; t = t.parent)
        {
            var screen = t.GetComponent<GuiScreen>();
            if (screen != null)
                return screen;
            if (t.GetComponent<TopPlacer>() != null)
                return null;
        }
        return null;
    }
}
