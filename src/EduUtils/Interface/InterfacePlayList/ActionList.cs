namespace EduUtils.Interface.InterfacePlayList
{
    /// <summary>
    /// The playlist being played: the chapter and its number.
    /// </summary>
    public static class ActionList
    {
        public static int currentChapterIndex;
        public static Chapter currentChapter;
    }
}
