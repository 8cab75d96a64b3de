/*
 * Tells whether a LearningResource points to the web or to a file.
 */
namespace TMS.Module.Competency
{
    public enum ResourceType
    {
        Web,
        File
    }
}
