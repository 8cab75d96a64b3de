/*
 * Lists nine kinds of learning activity that a LearningAction can be labelled with.
 */
namespace TMS.Module.Competency
{
    public enum ActivityType
    {
        Information,
        Discussion,
        Practice,
        Exploration,
        Reflection,
        Imitation,
        Prediction,
        Explanation,
        Meeting,
    }
}
