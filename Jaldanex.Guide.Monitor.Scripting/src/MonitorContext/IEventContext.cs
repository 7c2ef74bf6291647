using System.Threading.Tasks;
using Jaldanex.Guide.Monitor.Model.Value;
using Jaldanex.Guide.Monitor.Service;

namespace Jaldanex.Guide.Monitor.Scripting.MonitorContext
{
    /// <summary>
    /// Interface that contains the methods that involve events and event groups.
    /// </summary>
    /// Events are:
    /// <list type="bullet">
    /// <item>
    /// <term>Predefined events</term>
    /// <description>All events defined in the datainterface.xml in monitor SDK.</description>
    /// </item>
    /// <item>
    /// <term>Custom events</term>
    /// <description>All custom events defined in guide model, under events.xml.</description>
    /// </item>
    /// <item>
    /// <term>Event groups</term>
    /// <description>Groupings of events. You can react on groups instead of single events.</description>
    /// </item>
    /// </list>
    public interface IEventContext
    {
        /// <summary>
        /// Fire the event with the given name.
        /// </summary>
        /// <param name="name">Name of the event to fire.</param>
        /// <param name="parameters">
        /// Parameters for the event that need to be set for the according event.
        /// Refer to the datainterface.xml or events.xml.
        /// </param>
        Task FireEvent(QualifiedIdentifier name, params ModelValue[] parameters);

        /// <summary>
        /// Waits asynchronously for an event to be fired by its name of the received event.
        /// </summary>
        /// <param name="name">Name of the event to wait for.</param>
        Task<IRuntimeEvent> WaitForEvent(QualifiedIdentifier name);

        /// <summary>
        /// Subscribe to an Event Group given by its group number.
        /// </summary>
        /// <param name="groupNumber"></param>
        Task SubscribeEventGroup(int groupNumber);

        /// <summary>
        /// Unsubscribe from an Event Group given by its group number.
        /// </summary>
        /// <param name="groupNumber"></param>
        Task UnsubscribeEventGroup(int groupNumber);
    }
}
