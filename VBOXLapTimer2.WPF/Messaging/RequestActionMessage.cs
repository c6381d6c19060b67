/*
 * Immutable message naming the object that asked, the action it wants and an optional parameter.
 */
namespace VBOXLapTimer2.WPF.Messaging;

public class RequestActionMessage
{
    public readonly ActionType Action;
    public readonly object Sender;
    public readonly object Parameter;

    /// <summary>
    /// The parameter defaults to null for actions that need no extra data.
    /// </summary>
    public RequestActionMessage(object sender, ActionType action, object parameter = null)
    {
        this.Action = action;
        this.Sender = sender;
        this.Parameter = parameter;
    }
}
