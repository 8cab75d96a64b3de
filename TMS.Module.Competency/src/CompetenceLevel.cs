namespace TMS.Module.Competency
{
    /// <summary>
    /// The competence levels are ordered from lowest to highest. Their stored integer values follow
    /// this order.
    /// </summary>
    public enum CompetenceLevel
    {
        Beginner,
        Advanced,
        Expert
    }
}
