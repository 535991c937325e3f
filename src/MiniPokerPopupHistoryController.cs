/*
 * Backs the history popup. On "RequestList_MPK3" it sends an empty MPK3_Request, and when the
 * reply arrives it passes the parsed Histories array to the view as "Response_MPK3".
 */
using CoreBase.Controller;
using GameProtocol.MPK;
using System.Collections;
using Listener;
using CoreBase;
using System.Collections.Generic;

public class MiniPokerPopupHistoryController : UIController
{
    public MiniPokerPopupHistoryController(Interface.IView view) : base(view)
    {
    }

    public override void StartController()
    {
        base.StartController();
        RegisterEventHandler(RequestList_MPK3);
    }


    public override void StopController()
    {
        base.StopController();
    }

    void RequestList_MPK3(params object[] param)
    {
        MPK3_Request msg = new MPK3_Request();
        DataListener listener = new DataListener(OnResponse_ListMPK3);
        Network.Network.SendOperation(msg, listener);
    }

    IEnumerator OnResponse_ListMPK3(string coderun, Dictionary<byte, object> data)
    {
        MPK3_Response response = new MPK3_Response(data);
        // Histories goes in as the whole argument list, which the view casts back to
        // PokerHistory[].
        View.OnUpdateView("Response_MPK3", response.Histories);
        yield return null;
    }
}
