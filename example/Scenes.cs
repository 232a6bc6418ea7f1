// The host's part: builds the root objects of each scene the scripts load, as the Unity player would
// open them. Only what the scripts need is made.
using UnityEngine;

public static class Scenes
{
    /// <summary>Registers a builder for every scene the scripts load.</summary>
    public static void Register(string runMode = "Survive")
    {
        Host.RegisterScene("loading", () =>
        {
            Host.Spawn("Main Camera: Camera");
            Host.Spawn("DataLoader: DataLoader _gameRunMode=" + runMode);
            Host.Spawn("LoadingContext: LoadingContext StartScreen=loading");
        });
        Host.RegisterScene("interim", () =>
        {
            Host.Spawn("InterimContext: InterimContext");
        });
        Host.RegisterScene("menu", () =>
        {
            Host.Spawn("Main Camera: Camera");
            Host.Spawn(Sky);
            Host.Spawn("PlayerLoader: PlayerLoader");
            Host.Spawn("GuiSet: GuiSet");
            // In arcade mode the menu's screens come from their own folder first (the arcade map).
            Host.Spawn("MenuContext: MenuContext StartScreen=menu" + (DataLoader.IsArcade ? " PrefabFolder=screens/arcade" : "")
                + "\n  Music: AudioSource");
        });
        Host.RegisterScene("runner", () => BuildGame(null));
        Host.RegisterScene("arcade", () => BuildGame("$levels/arcade"));
    }

    private const string Sky = "SkyView: SkyView\n  0: Image\n  6: Image\n  12: Image\n  18: Image\n  24: Image";

    private static void BuildGame(string block)
    {
        Host.Spawn("Main Camera: Camera");
        Host.Spawn(Sky);
        Host.Spawn("PlayerLoader: PlayerLoader");
        Host.Spawn("Over\n  whop: Image");
        Host.Spawn("GameContext: GameContext StartScreen=game PivotPoint=@PivotPoint NitroFx=@NitroFx RainFx=@RainFx"
            + (block == null ? "" : " _block=" + block)
            + "\n  GameMusic: AudioSource\n  PivotPoint\n  NitroFx\n  RainFx");
    }
}
