/*
 * Drives the game through Play as the player would and checks the scene, the view, the camera and
 * the world objects that result. The tests begin with a new game or with a save loaded past the
 * tutorial, then send taps, drags and pinches as typed commands. Taps on world objects aim at
 * GamePlayer.ScreenPoint, the object's point on the screen. The frames run after each command let
 * camera moves and scene changes finish before the asserts read them. Each test begins with Play's
 * reset of the game's static fields and a new save folder.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

/// <summary>Job 2 (new game), job 6 (moving about the map) and job 16 (tapping a building), from the player's own set-up.</summary>
public class GameSceneTests
{
    /// <summary>
    /// The invariant culture makes the command read as, say, "tap 512.5 300", with a dot whatever
    /// the machine's culture is, so the command's parser sees two numbers.
    /// </summary>
    private static void _Tap(Vector2 point)
    {
        Play.Do("tap " + point.x.ToString(CultureInfo.InvariantCulture) + " " + point.y.ToString(CultureInfo.InvariantCulture));
    }

    [Fact]
    public void ANewGameOpensTheGalaxyWithTheHudTheTutorialsFirstStepAndItsRouteToErth()
    {
        Play.NewGame();

        Assert.IsType<GameScene>(SceneManager.Instance.CurrentScene);
        Assert.Equal(GameManager.GameView.Galaxy, GameManager.Instance.CurrentGameView);
        // The ship and Erth, at their places in the database: (140, 105) and (134, 100).
        Assert.Equal("GameScene/World/Ship in SPAAAACE", GamePlayer.PathOf(Play.Planet(PlanetID.Ship)));
        Assert.Equal(new Vector3(4000f, 500f, 0f), Play.Planet(PlanetID.Ship).transform.position);
        Assert.Equal(new Vector3(3400f, 0f, 0f), Play.Planet(PlanetID.Erth).transform.position);
        Assert.Equal("GameScene/HUD Manager/HUD Root(Clone)", GamePlayer.PathOf(HUDManager.Instance.RootGameObject));
        Assert.Equal("Hey!", GamePlayer.FindObject("TutorialBigTest(Clone)/Textbox/Text").GetComponent<TextMesh>().text);
        // The 2 matches the distance that DatabaseTests reads for route 1, whose second end is
        // Erth.
        Assert.Equal(2, PlanetBuilder.GetPlanet(PlanetID.Ship).CheckRouteTo(PlanetBuilder.GetPlanet(PlanetID.Erth)));
    }

    [Fact]
    public void AGamePastTheTutorialGoesOnWithoutItInSpace()
    {
        Play.PastTutorial();

        Assert.IsType<GameScene>(SceneManager.Instance.CurrentScene);
        Assert.False(TutorialManager.Instance.IsTutSeqActive);
        // Play.Planet returns whatever GetPlanetObj gives: past the tutorial there is no world
        // object for Erth, so it returns null, while Prairie has one.
        Assert.Null(Play.Planet(PlanetID.Erth));
        Assert.NotNull(Play.Planet(PlanetID.Prairie));
        Assert.Equal(SoundManager.GameSoundName.BGSpaceView, SoundManager.Instance.CurBGM);
        Assert.Equal("Andromedur Galaxy", GamePlayer.FindObject("Toggle Button/Galaxy Text").GetComponent<TextMesh>().text);
    }

    [Fact]
    public void ADragPansATapShowsAPlanetASecondTapEntersItAndADoubleTapInSpaceLeavesIt()
    {
        Play.PastTutorial();
        Camera space = CameraManager.Instance.GameCamera;

        // The camera starts at x 4500, the position PastTutorial saves. After the drag and 30
        // frames it must lie further right.
        Play.Do("drag Space Camera 540 400");
        Play.Frames(30);
        Assert.True(space.transform.position.x > 4500f);

        GameObject prairie = Play.Planet(PlanetID.Prairie);
        // The first tap only selects Prairie and opens its info; the view stays on the galaxy
        // until the second tap.
        _Tap(GamePlayer.ScreenPoint(prairie));
        Play.Frames(10);
        Assert.Equal(PlanetID.Prairie, GameManager.Instance.SelectedPlanet.Planet.ID);
        Assert.True(PlanetInfoManager.IsActive());
        Assert.Equal(GameManager.GameView.Galaxy, GameManager.Instance.CurrentGameView);

        _Tap(GamePlayer.ScreenPoint(prairie));
        Play.Frames(120);
        Assert.Equal(GameManager.GameView.Planet, GameManager.Instance.CurrentGameView);
        // The range allows for float error in the zoom that the 120 frames end on; the planet
        // view's size is about 1000, against 4000 for the galaxy below.
        Assert.InRange(space.orthographicSize, 999f, 1001f);
        Assert.True(GamePlayer.FindObject("000_Earth(Clone)/gather").activeInHierarchy);
        Assert.NotNull(GamePlayer.FindObject("000_Earth(Clone)/gather").GetComponent<BuildingTappable>());

        // Two taps with no frames run between them make the double tap. (100, 600) is a point of
        // empty space in Prairie's view.
        _Tap(new Vector2(100f, 600f));
        _Tap(new Vector2(100f, 600f));
        Play.Frames(120);
        Assert.Equal(GameManager.GameView.Galaxy, GameManager.Instance.CurrentGameView);
        Assert.Null(GameManager.Instance.SelectedPlanet);
        Assert.InRange(space.orthographicSize, 3999f, 4001f);
    }

    [Fact]
    public void ADragTakesTheCameraPastTheOutermostPlanetAsFarAsTheZoomAllows()
    {
        Play.PastTutorial();
        Camera space = CameraManager.Instance.GameCamera;

        // The planets' box spans 4000 to 4700; at the galaxy's size 4000 the drag may go four of
        // its half-spans (1400) from its middle, 4350.
        Play.Do("drag Ship in SPAAAACE 0 380");
        Play.Frames(10);
        Assert.Equal(5750f, space.transform.position.x);
    }

    [Fact]
    public void TheShipsViewHasItsLabFactoryAndArmory()
    {
        Play.PastTutorial();

        Play.EnterPlanet(PlanetID.Ship);

        Assert.Equal(GameManager.GameView.Planet, GameManager.Instance.CurrentGameView);
        // The ship's view zooms to about 850, not the 1000 that Prairie's view reaches.
        Assert.InRange(CameraManager.Instance.GameCamera.orthographicSize, 849f, 851f);
        foreach (string building in new[] { "research", "manufacture", "armory" })
        {
            Assert.NotNull(GamePlayer.FindObject("Ship in SPAAAACE/" + building).GetComponent<BuildingTappable>());
        }
    }

    [Fact]
    public void ATapOnABuildingWithNoScreenOfItsOwnShowsItsDialogueThenItsInfo()
    {
        // Tone waits on Minato, whose four fights came with the archive (task 27).
        Play.PastTutorial("7,-1,0,-1,-1,-1,-1,40,30,30,1,", 14, 19, 27);
        Play.EnterPlanet(PlanetID.Minato);
        Assert.Equal(PlanetID.Minato, GameManager.Instance.SelectedPlanet.Planet.ID);

        Play.Do("tap combat4");
        Play.Frames(60);
        Assert.IsType<EventScene>(SceneManager.Instance.CurrentScene);
        Assert.IsType<EventTDialogue>(GameManager.Instance.CurrentEvent);
        Assert.Equal("Archive Guardian", GamePlayer.FindObject("EventScene/Dialog(Clone)/Name").GetComponent<TextMesh>().text);

        // The first tap moves the dialogue on and the second closes it. The frames between them
        // let each line show before the next tap.
        Play.Do("tap 640 400");
        Play.Frames(30);
        Play.Do("tap 640 400");
        Play.Frames(60);
        Assert.IsType<GameScene>(SceneManager.Instance.CurrentScene);

        // The same tap no longer starts an event once the dialogue is done. Instead the planet's
        // info pane opens, showing the building's task.
        Play.Do("tap combat4");
        Play.Frames(60);
        Assert.Null(GameManager.Instance.CurrentEvent);
        Assert.True(PlanetInfoManager.IsActive());
        Assert.Equal("COMBAT", GamePlayer.FindObject("Planet Info/Task/Text").GetComponent<TextMesh>().text);
    }

    [Fact]
    public void TwoFingersPinchedApartZoomTheGalaxyInAndBroughtTogetherZoomItOut()
    {
        Play.PastTutorial();
        Camera space = CameraManager.Instance.GameCamera;
        float size = space.orthographicSize;

        Play.Do("pinch in");
        Play.Frames(10);
        Assert.True(space.orthographicSize < size);

        size = space.orthographicSize;
        Play.Do("pinch out");
        Play.Frames(10);
        Assert.True(space.orthographicSize > size);
        // After pinching in and then out, the camera is still at the position PastTutorial saved,
        // so the pinches changed only its size.
        Assert.Equal(new Vector3(4500f, 700f, -40f), space.transform.position);
    }
}
