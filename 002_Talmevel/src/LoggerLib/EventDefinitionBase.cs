/// <summary>
/// Base class shared by all Logger Event Definitions
/// Logger Event Definitions are used to combine the Id, Message, Severity, and Category as one logical unit while logging.
/// </summary>
namespace Talmevel.LoggerLib
{
    public class EventDefinitionBase
    {
        /// <summary>
        /// Properties are set only by the constructors, so a definition never changes after it is
        /// built.
        /// </summary>
        public string Message { get; private set; }
        public int Id { get; private set; }
        public Severity Sev { get; private set; }
        public Category Category { get; private set; }

        /// <summary>
        /// Definitions that give no category are logged under Category.Default; chaining to the
        /// four-argument constructor keeps all field assignment in one place.
        /// </summary>
        protected EventDefinitionBase(int id, string message, Severity sev) : this(id, message, sev, Category.Default)
        {
        }

        protected EventDefinitionBase(int id, string message, Severity sev, Category category)
        {
            Id = id;
            Message = message;
            Sev = sev;
            Category = category;
        }
    }
}
