using System;

namespace BestHTTP.SignalR
{
	/// <summary>
	/// The constants represents the different message types used in the communication between a SignalR Server and Client.
	/// </summary>
    public enum MessageTypes
    {
		/// <summary>
		/// If the C is '__heartbeat' :<br/>
		/// <code>{ C: "d-MIIGOV-C,1,AQ,,", S: 1 }</code>
		/// </summary>
        KeepAlive,

		/// <summary>
		/// If the P is a valid Message object: <code>{ C: "d-MIIGOV-C,0|A,4|B,0", M: [ { H: "DemoHub", M: "send", A: [ "mlkmlk" ], I: 0 } ] }</code>
		/// </summary>
        Data,

		/// <summary>
		/// There are other member besides 'C' and 'P', its a compact size message.
		/// </summary>
        Multiple,

		/// <summary>
		/// There response of a query. 'I' tells us the query's number, and 'R' contains the result:<br/>
		/// <code>{ R: "qmNguIDSw1IB", I: "5" }</code>
		/// </summary>
        Result,

		/// <summary>
		/// There is an error message. 'I' tells us the query's number, and 'E' contains the error message.<br/>
		/// <code>{ E: "Query failed to authenticate", I: "15" }</code>
		/// </summary>
        Failure,

		/// <summary>
		/// There is a method invocation on the client is requested.
		/// </summary>
        MethodCall,

		/// <summary>
		/// Each hub message has an ID used when invoking server methods from the client side. Each time the client invokes a hub method, 
		/// the client stores an in memory callback that can process the returned result.
		/// <para>
		/// Sample result: <code>{ I : "1", P: 10 }</code>
		/// </para>
		/// </summary>
		Progress
    }
}
