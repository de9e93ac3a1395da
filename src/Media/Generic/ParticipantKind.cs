namespace EltaTo.Media.Generic
{
    /// <summary>
    /// Null stands for any kind.
    /// </summary>
    public enum ParticipantKind
    {
        Null,
        Actor,
        Director
    }
}
