using EduUtils.Visual;

namespace EduUtils.Events
{
    /// <summary>
    /// Mouse events of an ObjectSequence; handlers get the sequence.
    /// </summary>
    public class SequenceMouseEvent : GenericMouseEvent<ObjectSequence>
    {
    }
}
