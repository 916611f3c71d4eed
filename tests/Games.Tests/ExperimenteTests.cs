/*
 * Tests Experimente, which plays a prompt for each of two questions and expects a click on the
 * frame whose question currently shows child 0, its goodGroup. Scene builds three frames, each
 * holding two question sequences, and each question has a goodGroup and a wrongGroup of options;
 * they are stored as questions[frame][question]. The test sets ActionList.currentChapter so the
 * game can load the chapter's next scene after both answers, and it clears that in finally.
 */
using System.Linq;
using EduUtils.Interface.InterfacePlayList;
using EduUtils.Visual;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ExperimenteTests
{
    private static ObjectSequence Options(string name, Transform parent)
    {
        ObjectSequence group = Build.Seq(name, 0, 0, "o0", "o1", "o2");
        group.transform.parent = parent;
        return group;
    }

    /// <summary>Three frames "frame_i" of two questions; each question a good and a wrong group of options.</summary>
    private static Experimente Scene()
    {
        Experimente game = Build.Add<Experimente>("SCRIPT");
        game.goodFX = Build.Clip("good");
        game.badFX = Build.Clip("bad");
        game.cerintaFX = new[] { Build.Clip("ask0"), Build.Clip("ask1") };
        // Twenty speech clips are supplied; the test asserts only on the ask, good and bad clips.
        game.speechFX = Enumerable.Range(0, 20).Select(i => Build.Clip("say" + i)).ToArray();
        game.goodEffectPrefab = Build.Effect();
        game.reListenButton = Build.Box("reListen", 0, -4);
        game.letterMouth = Build.Seq("mouth", 0, 4, "idle", "happy", "sad");
        game.frames = new ObjectSequence[3];
        game.questions = new MultiDimensionalSpriteArray[3];
        for (int i = 0; i < 3; i++)
        {
            game.frames[i] = Build.Seq("frame_" + i, i * 3, 0, "q0", "q1");
            game.frames[i].gameObject.AddComponent<BoxCollider2D>();
            // Each frame has a collider so clicks can reach it, and its own hover object.
            game.frames[i].gameObject.AddComponent<ExperimentFrameController>().mouseOverFrame = Build.Obj("over" + i);
            game.questions[i] = new MultiDimensionalSpriteArray(2);
            for (int q = 0; q < 2; q++)
            {
                ObjectSequence question = Build.Seq("question" + q, 0, 0);
                // Question q sits under child q of frame i, so questions[i][q] belongs to frame i.
                question.transform.parent = game.frames[i].children[q].transform;
                Options("goodGroup", question.transform);
                Options("wrongGroup", question.transform);
                question.gameObject.AddComponent<HasSound>();
                game.questions[i][q] = question;
            }
        }
        Player.Step();
        return game;
    }

    [Fact]
    public void RightFrameEachQuestionMovesChapterOn()
    {
        Player.Reset();
        Random.InitState(5);
        ActionList.currentChapter = new Chapter(new InterfaceAction("GAME_1", "Experimente"), new InterfaceAction("GAME_2", "Next"));
        try
        {
            Experimente game = Scene();
            for (int q = 0; q < 2; q++)
            {
                // Half a second brings the prompt ask0 or ask1.
                Player.Run(0.5f);
                Assert.Equal("ask" + q, Player.Played.Last());
                // Exactly one frame shows goodGroup (child 0) for question q; Single fails
                // otherwise.
                int good = Enumerable.Range(0, 3).Single(i => game.questions[i][q].CurrentChildIndex == 0);
                if (q == 0)
                {
                    // Harmless mistake: a wrong frame plays bad, makes the mouth sad, then idle after 1 s; clicked again it is ignored.
                    GameObject wrong = game.frames[(good + 1) % 3].gameObject;
                    Player.Click(wrong);
                    Assert.Equal("bad", Player.Played.Last());
                    Assert.Equal(2, (int)game.letterMouth.CurrentChildIndex);
                    Player.Run(1f);
                    Assert.Equal(0, (int)game.letterMouth.CurrentChildIndex);
                    int heard = Player.Played.Count;
                    Player.Click(wrong);
                    Assert.Equal(heard, Player.Played.Count);
                }
                Player.Click(game.frames[good].gameObject);
                Assert.Equal("good", Player.Played.Last());
                Assert.Equal(1, (int)game.letterMouth.CurrentChildIndex);
                Assert.NotEqual("Next", SceneManager.GetActiveScene().name);
                // 0.6 s lets the game go on to the next question or, after the second, load Next.
                Player.Run(0.6f);
            }
            Assert.Equal("Next", SceneManager.GetActiveScene().name);
            // Index 1 is GAME_2, the Next scene.
            Assert.Equal(1, ActionList.currentChapter.currentIndex);
            Assert.Equal(2, Player.Played.Count(c => c == "good"));
            Assert.Empty(Player.Errors);
        }
        finally
        {
            ActionList.currentChapter = null;
        }
    }
}
