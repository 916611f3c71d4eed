// The host's part for the example: builds a scene in code and plays it (written by the lead later).
class Program
{
    static void Main()
    {
    }
}
