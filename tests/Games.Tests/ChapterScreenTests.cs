/*
 * Tests the Android chapter screen. Scene builds capitol1 with a lesson and two games at x 0, 2
 * and 4, an indicator with one marker per element type, back and play buttons, and the
 * CustomCapitolInterfacePartForAndroid that links them. The elements and the indicator are kept in
 * static fields so AssertOn can check where the indicator stands and which marker shows. The test
 * sets the static ActionList chapter state first and rebuilds the screen after each scene load. It
 * restores that state in finally so other tests do not see it.
 */
using System.Linq;
using EduUtils.Interface.CapitolInterface;
using EduUtils.Interface.InterfacePlayList;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ChapterScreenTests
{
    /// <summary>
    /// Static so Scene and AssertOn share them; each Scene call replaces them with new objects.
    /// </summary>
    private static Element[] elements;
    private static AbecedarIndicator indicator;
    private static GameObject back, play;

    /// <summary>The chapter screen with capitol 1 (index 2 minus 1): a lesson and two games.</summary>
    private static void Scene()
    {
        GameObject capitol = Build.Obj("capitol1");
        capitol.SetActive(false);
        elements = new[] { (CapElementType.LESSON, 1), (CapElementType.GAME, 1), (CapElementType.GAME, 2) }
            .Select((e, i) =>
            {
                // Named from its tuple, for example LESSON_1, and placed 2 units from the one
                // before.
                Element el = Build.Box(e.Item1 + "_" + e.Item2, i * 2, 0, capitol.transform).AddComponent<Element>();
                el.type = e.Item1;
                el.ElementID = e.Item2;
                return el;
            }).ToArray();
        GameObject ind = Build.Obj("indicator", 0, 5);
        // Inactive while the three markers are added under it, then activated.
        ind.SetActive(false);
        indicator = ind.AddComponent<AbecedarIndicator>();
        indicator.lesson = Build.Obj("lesson", 0, 5, ind.transform);
        indicator.game1 = Build.Obj("game1", 0, 5, ind.transform);
        indicator.game2 = Build.Obj("game2", 0, 5, ind.transform);
        ind.SetActive(true);
        back = Build.Box("back", -3, -3);
        play = Build.Box("play", 3, -3);
        CustomCapitolInterfacePartForAndroid screen = Build.Add<CustomCapitolInterfacePartForAndroid>("screen");
        screen.reduceCapitolNumberBy = 1;
        screen.capitols = new[] { Build.Obj("capitol0"), capitol };
        screen.indicator = indicator;
        screen.backButton = back;
        screen.playButton = play;
        screen.capitolInterfaceSounds = new[] { Build.Clip("capitol") };
        Player.Step();
    }

    /// <summary>The indicator stands on that element and shows only that marker.</summary>
    private static void AssertOn(int element, string marker)
    {
        Assert.Equal(elements[element].transform.position, indicator.transform.position);
        Assert.Equal(new[] { marker }, new[] { indicator.lesson, indicator.game1, indicator.game2 }
            .Where(m => m.activeSelf).Select(m => m.name));
    }

    [Fact]
    public void SelectsPlaysAndGoesBack()
    {
        Player.Reset();
        Random.InitState(1);
        Chapter chapter = new Chapter(new InterfaceAction("LESSON_1", "Lesson1"),
            new InterfaceAction("GAME_1", "Game1"), new InterfaceAction("GAME_2", "Game2"));
        // Current index 1 is the first game, so the indicator starts on element 1 showing game1.
        chapter.currentIndex = 1;
        ActionList.currentChapter = chapter;
        ActionList.currentChapterIndex = 2;
        try
        {
            Scene();
            AssertOn(1, "game1");
            Player.Click(elements[2].gameObject);
            AssertOn(2, "game2");
            // A single click only moves the selection; no scene has been loaded.
            Assert.Equal("", SceneManager.GetActiveScene().name);
            // The second quick click is a DOUBLE_CLICK: it plays the selection.
            Player.Click(elements[2].gameObject);
            Assert.Equal(2, chapter.currentIndex);
            Assert.Equal("Game2", SceneManager.GetActiveScene().name);
            // One step after the load the old screen is gone, as the destroyed indicator shows.
            Player.Step();
            Assert.True(indicator == null);

            // Back on the screen: game2 is now current; select the lesson and press play.
            Scene();
            AssertOn(2, "game2");
            Player.Click(elements[0].gameObject);
            AssertOn(0, "lesson");
            // Play loads the selected element's scene and makes its index current.
            Player.Click(play);
            Assert.Equal(0, chapter.currentIndex);
            Assert.Equal("Lesson1", SceneManager.GetActiveScene().name);
            Player.Step();

            Scene();
            AssertOn(0, "lesson");
            // Back loads Interface and leaves the current index at 0.
            Player.Click(back);
            Assert.Equal(0, chapter.currentIndex);
            Assert.Equal("Interface", SceneManager.GetActiveScene().name);
            Assert.Empty(Player.Errors);
        }
        finally
        {
            // Shared static state, reset even when an assertion fails.
            ActionList.currentChapter = null;
            ActionList.currentChapterIndex = 0;
        }
    }
}
