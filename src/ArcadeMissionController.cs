/*
 * Runner variant that moves one mission view along with the run: the view is put back at the
 * origin on setup, then pushed toward negative Z each frame after the base curve update.
 */
using UnityEngine;
using VacuumShaders.CurvedWorld;

internal class ArcadeMissionController : RunnerController
{
    private GameObject _missionView;

    public ArcadeMissionController(CurvedWorld_Controller curve)
        : base(curve)
    { }

    public void SetView(GameObject view)
    {
        _missionView = view;
    }

    protected override void OnSetup()
    {
        base.OnSetup();
        _missionView.transform.position = Vector3.zero;
    }

    protected override void OnUpdateCurves(float dt, float vel)
    {
        base.OnUpdateCurves(dt, vel);
        var disp = dt * vel;
        // Moves by the same dt times velocity that scrolls the siding, so the view keeps pace with
        // the road.
        _missionView.transform.position -= Vector3.forward * disp;
    }
}
