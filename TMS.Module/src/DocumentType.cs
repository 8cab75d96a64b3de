namespace TMS.Module
{
    /// <summary>
    /// Stored as integers; add new members at the end.
    /// </summary>
    public enum DocumentType
    {
        Memo,
        ResumeCv,
        Resume,
        Other
    }
}
