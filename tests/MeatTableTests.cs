/*
 * Checks the meat table scene both when loaded alone and when loaded by a story event: its music
 * theme and volume, piece sprites and colliders, the lever, flush and instruction buttons, the
 * camera snapshot, and the sharing and saving flows. Table loads the scene and caches its
 * MeatTableScene. The other helpers tap named objects and read the pieces under each positioner.
 * AllValid and InTrough let each test compare the table and trough against expected counts and
 * sprites.
 */
using System.Linq;
using Facebook.Unity;
using psai.net;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The meat table as the example builds it: three table pieces, two in the trough, buttons down the left, the flush on the right.</summary>
public class MeatTableTests : StageTest
{
    MeatTableScene table;

    void Table()
    {
        SceneManager.LoadScene("MeatTableScene");
        Engine.Frames(2);
        table = Object.FindObjectOfType<MeatTableScene>();
    }

    static void Press(string name) { Tap(GameObject.Find(name).transform.position); }

    static MeatTablePiece[] Pieces(MeatTablePiecePositioner at) { return at.GetComponentsInChildren<MeatTablePiece>(); }

    /// <summary>
    /// Single throws when a positioner holds no piece or several, so this also asserts exactly one
    /// piece in each.
    /// </summary>
    static void AllValid(MeatTablePiecePositioner[] positioners)
    {
        foreach (var at in positioners)
            Assert.Contains(Pieces(at).Single().GetComponent<SpriteRenderer>().sprite, at.validSprites);
    }

    /// <summary>
    /// Total of the pieces under all trough positioners: from the start, one flush leaves 5 and a
    /// second flush leaves 2.
    /// </summary>
    int InTrough { get { return table.game.troughPositioners.Sum(p => Pieces(p).Length); } }

    [Fact]
    public void TheStoryLoadsTheTableBesideTheLevelAndEndsStandaloneItPlaysItsMusicAndStaysEnabled()
    {
        // Loaded by the story event, the table sits beside the level as a second scene, disabled,
        // with no camera of its own, and the theme stays 0. Loading it alone enables it, adds the
        // camera and switches the theme to 1.
        Stage(() => new StoryEvent[] { E<LoadMeatTableStoryEvent>(e => e.loader = Add<MeatTableSceneLoader>("Loader")), Hold("Never") });
        Until(() => chain.currentIndex == 1);
        table = Object.FindObjectOfType<MeatTableScene>();
        Assert.Equal(2, SceneManager.sceneCount);
        Assert.True(bertram != null);
        Assert.False(table.enabled);
        Assert.Null(table.GetComponentInChildren<Camera>());
        Assert.Equal(0, PsaiCore.Instance.themeId);

        Table();
        Assert.True(table.enabled);
        Assert.NotNull(table.GetComponentInChildren<Camera>());
        Assert.Equal(1, PsaiCore.Instance.themeId);
        // Showing the instructions halves the music volume, and closing them restores it to 1.
        Press("Instructions");
        Assert.Equal(0.5f, PsaiCore.Instance.volume);
        table.instructionsUI.Close();
        Assert.Equal(1f, PsaiCore.Instance.volume);
    }

    [Fact]
    public void PiecesGetValidSpritesAndCollidersTheLeversRefillTheFlushClearsInTwoStepsAndNothingMovesWhileDisabled()
    {
        Table();
        var game = table.game;
        var collection = table.GetComponent<MeatTableSpriteCollection>();
        AllValid(game.tablePositioners);
        AllValid(game.troughPositioners);
        // Each piece's polygon collider matches the polygon data stored under its sprite's name.
        foreach (var piece in Object.FindObjectsOfType<MeatTablePiece>())
            Assert.Equal(collection.GetPolygonData(piece.GetComponent<SpriteRenderer>().sprite.name).points, piece.GetComponent<PolygonCollider2D>().points);

        Press("Flush");
        Assert.All(game.tablePositioners, p => Assert.Empty(Pieces(p)));
        Assert.Equal(5, InTrough);
        Press("Flush");
        Assert.All(game.tablePositioners, p => Assert.Empty(Pieces(p)));
        Assert.Equal(2, InTrough);

        Press("Instructions");
        Assert.True(table.instructionsUI.gameObject.activeSelf);
        // While the instructions are open, the table lever does nothing.
        Press("LeverTable");
        Assert.All(game.tablePositioners, p => Assert.Empty(Pieces(p)));
        table.instructionsUI.Close();
        Assert.False(table.instructionsUI.gameObject.activeSelf);

        Press("LeverTable");
        AllValid(game.tablePositioners);
        // Two seconds pass before the next flush; the trough lever then refills every trough
        // positioner.
        Engine.Seconds(2f);
        Press("Flush");
        Assert.Equal(5, InTrough);
        Press("LeverTrough");
        AllValid(game.troughPositioners);
    }

    [Fact]
    public void TheCameraButtonDisablesTheGameTakesThePictureFlashesAndShowsItAndClosingEnablesTheGame()
    {
        Table();
        var ui = table.pictureUI;
        // The camera button disables the game and shows a picture whose texture is the creator's
        // picture, as wide as the screen. The first four bytes of the encoded data are checked
        // against a fixed header.
        Press("Camera");
        Assert.False(table.game.enabled);
        Assert.True(ui.gameObject.activeSelf && ui.picture.gameObject.activeSelf);
        Assert.Same(table.pictureCreator.picture, ui.picture.sprite2D.texture);
        Assert.Equal(Screen.width, ui.picture.sprite2D.texture.width);
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, table.pictureCreator.pictureData.Take(4));
        // The flash is mid-fade right after the shot and gone after a second. Levers are ignored
        // while the picture is shown.
        Assert.InRange(ui.flash.alpha, 0.5f, 0.99f);
        Engine.Seconds(1f);
        Assert.False(ui.flash.gameObject.activeSelf);
        Press("LeverTable");
        Assert.True(ui.gameObject.activeSelf);

        ui.Close();
        Assert.False(ui.gameObject.activeSelf);
        Assert.True(table.game.enabled);
    }

    [Fact]
    public void SharingSignsInPostsThePictureWithTheTypedOrDefaultMessageAndSavingReportsThePagesAnswer()
    {
        // Set before Table, so the scene loads with the WebGL player as its platform.
        Engine.platform = RuntimePlatform.WebGLPlayer;
        Table();
        var ui = table.pictureUI;
        var details = ui.shareDetails;
        Press("Camera");
        ui.ShowSharePopup(true);
        Assert.True(details.gameObject.activeSelf && details.hashtagToggle.value);
        Assert.Equal("Share on Facebook", details.headerLabel.text);
        // With the hashtag toggle on, the typed message is posted with the hashtag appended.
        details.messageInput.value = "Behold";
        details.ShareButtonPressed();
        // FB.requests records every post. The first goes to me/photos with the encoded picture as
        // its source, and afterwards the popup is closed.
        var post = FB.requests.Single();
        Assert.Equal("me/photos", post.path);
        Assert.Equal("Behold #ABleakerPredicklement", post.fields["caption"]);
        Assert.Same(table.pictureCreator.pictureData, post.fields["source"]);
        Assert.Equal("Posted to Facebook!", ui.statusLabel.text);
        Assert.False(ui.sharePopup.activeSelf);

        ui.ShowSharePopup(true);
        details.hashtagToggle.value = false;
        details.ShareButtonPressed();
        // The second post, made with the toggle off, carries the default caption and no hashtag.
        Assert.Equal("My inexplicable meat mound", FB.requests.Last().fields["caption"]);

        ui.SavePicture();
        var page = GameObject.Find("SocialWebBridge");
        // The page's answer arrives as a JSON message, and success and failure each set their own
        // status text.
        page.SendMessage("OnPictureSavedToDisk", "{\"success\":true}");
        Assert.Equal("Picture saved", ui.statusLabel.text);
        page.SendMessage("OnPictureSavedToDisk", "{\"success\":false}");
        Assert.Equal("Couldn't save the picture", ui.statusLabel.text);
    }
}
