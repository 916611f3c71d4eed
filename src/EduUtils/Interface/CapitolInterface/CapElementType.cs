/*
 * The two kinds of chapter-screen entry: a lesson or a game.
 */
namespace EduUtils.Interface.CapitolInterface
{
    public enum CapElementType
    {
        LESSON,
        GAME
    }
}
