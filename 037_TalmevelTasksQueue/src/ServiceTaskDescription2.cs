using System;
using System.Runtime.Serialization;

namespace Talmevel.Tasks.Queue
{
   /// <summary>
   /// Describes a service task.  In the long term, this should be replaced with BackendTaskDescriptionMessage
	 /// from server2.  Right now, that class lives in Talmevel.Api (along with half the Talmevel universe) which
	 /// we can't to add to backend at this time.  Hopefully that class is shuffled into a platform file and we can remove
	 /// this one.
	 /// Note: previous to the deletion of the server2 source (Bug 54703), this class was ServiceTaskDesription2
	 /// which was the copy that ran the background tasks for server2.  However, there is no message available with server2
	 /// as a starting point for us to start up a task request.
   /// </summary>
   [Obsolete("Bug 105982:Rip out legacy ServiceTaskDescription2, convert all task messages to use BackendTaskMessage type")]
   [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Talmevel.Server.Services")]
   public class ServiceTaskDescription2
   {
	  /// <summary>
	  /// These fields are serialized as data members under the namespace in the contract attribute;
	  /// renaming them or changing that namespace changes the serialized form that other readers
	  /// expect.
	  /// </summary>
	  [DataMember]
	  public int ServiceTaskID;
	  [DataMember]
	  public Guid ServiceTaskTypeID;
	  [DataMember]
	  public int AffiliationId;
   }
}
