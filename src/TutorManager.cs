/*
 * Plays a tutorial as a chain of JSON steps loaded from "tutorial/<name>", with each step wrapped
 * in a TutorAction. Load starts at the step named by the "Start" key. DoUpdate moves to the step
 * named by "next" once the current action reports it has finished, and it stops when that lookup
 * returns null. Which tutorials are complete is kept in a TutorParams registered with the saver,
 * and it is saved each time one is marked.
 */
using System.Collections.Generic;
using UnityEngine;
using utils;

internal class TutorManager
{
    public static TutorManager Instance { get; private set; }

    private JSONNode _curTutor;
    private JSONNode _curStep;
    private TutorAction _curAction;

    private readonly TutorParams _params = new TutorParams();

    public TutorManager()
    {
        Instance = this;
        Saver.Instance.AddWanter(_params);
    }

    public void Load(string name)
    {
        // The state is cleared before loading, so a missing resource leaves DoUpdate and IsBusy
        // idle.
        _curStep = null;
        _curTutor = null;
        TextAsset txtAsset = Resources.Load<TextAsset>("tutorial/"+name);
        if (txtAsset == null)
        {
            return;
        }
        _curTutor = JSONNode.Parse(txtAsset.text);
        _curStep = _curTutor[_curTutor.GetKey("Start", string.Empty)];
        _curAction = new TutorAction(_curStep);
        _curAction.DoStart();  
    }

    public void DoUpdate()
    {
        if (_curTutor == null || _curStep == null || _curAction == null)
        {
            return;
        }
        if (_curAction.IsFinished())
        {
            _curStep = _curTutor[_curStep.GetKey("next", string.Empty)];
            if (_curStep == null)
            {
                _curTutor = null;
                _curAction = null;
            }
            else
            {
                _curAction = new TutorAction(_curStep);
                _curAction.DoStart();          
            }
            // The recursion lets a new step that finished inside DoStart, such as one with an
            // empty message, be passed over in the same call.
            DoUpdate();
            return;
        }

        _curAction.DoUpdate();
       
    }

    public bool IsBusy
    {
        get { return _curStep != null; }
    }

    public bool IsTutorComplete(Tutor tutor)
    {
        return _params.Tutors[tutor];
    }

    public void SetFinished(Tutor tutor)
    {
        _params.Tutors[tutor] = true;
        Saver.DoSave();
    }
}

internal class TutorParams : IWantSave
{
    public Dictionary<Tutor, bool> Tutors = new Dictionary<Tutor, bool>();

    public TutorParams()
    {
        WanterName = "tutor";
        // Every Tutor from Attack up to, but not including, Last is seeded with false, so that the
        // indexer in IsTutorComplete finds each key.
        for (Tutor tutor = Tutor.Attack; tutor < Tutor.Last; tutor++)
        {
            Tutors.Add(tutor, false);
        }
    }

    public override void Load(utils.JSONNode data)
    {
        for (Tutor tutor = Tutor.Attack; tutor < Tutor.Last; tutor++)
        {
            // Keys are the enum names. A name that is missing from the data loads as false.
            Tutors[tutor] = data.GetBool(tutor.ToString(), false);
        }
    }

    public override void Save(utils.JSONNode data)
    {
        for (Tutor tutor = Tutor.Attack; tutor < Tutor.Last; tutor++)
        {
            data.Add(tutor.ToString(), Tutors[tutor]);
        }
    }
}
