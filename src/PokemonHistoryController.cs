/*
 * Controller of the history popup. On the RequestList_SLF3 event it sends an SLF3 request with no
 * fields set. When the reply arrives, it passes the parsed histories to the view as Response_SLF3.
 */
using System.Collections;
using System.Collections.Generic;
using CoreBase.Controller;
using GameProtocol.SLF;
using Interface;
using Listener;
using Network;
using UnityEngine;

public class PokemonHistoryController : UIController
{
    public PokemonHistoryController(IView view) : base(view) { }

    public override void StartController()
    {
        base.StartController();
        RegisterEventHandler(RequestList_SLF3);
    }

    private void RequestList_SLF3(params object[] param)
    {
        SLF3_Request request = new SLF3_Request();
        DataListener listener = new DataListener(OnResponse_ListSLF3);
        Network.Network.SendOperation(request, listener);
    }

    private IEnumerator OnResponse_ListSLF3(string coderun, Dictionary<byte, object> data)
    {
        SLF3_Response response = new SLF3_Response(data);
        View.OnUpdateView("Response_SLF3", response.Histories);
        yield return null;
    }
}
