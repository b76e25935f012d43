using System;

namespace Talmevel.Data.Core.Models
{
	/// <summary>
	/// Represents a Subscribable, a resource(entity) that can be subscribed to by a User.
	/// </summary>
	public interface ISubscribable
	{
        /// <summary>
        /// Id of the subscribable entity.
        /// </summary>
        Guid Id { get; }

        /// <summary>
        /// The subscribable type.
        /// </summary>
        SubscribableType Type { get; }
    }
}
