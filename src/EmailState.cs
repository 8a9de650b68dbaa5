/// <summary>
/// State of a mail (its "state"); 3 means the attachment is taken.
/// </summary>
public enum EmailState
{
    UNREAD = 1,
    HAVE_TOOK = 3
}
