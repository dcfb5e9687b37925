/*
 * Sends each game action to the server as a JSON POST and applies the reply to the client's
 * singletons. Each public coroutine serializes its request, waits on sendRequest, and only when
 * Server_api.lastResponse is OK deserializes lastResponseData into the matching response type,
 * calls its ActualizaDatos and logs analytics events. sendRequest tries the POST up to three times
 * and records the outcome in Server_api.lastResponse, plus lastResponseError for a 400 reply. The
 * response body is held in one shared field, so each caller must read it as soon as its own
 * sendRequest finishes, before another request writes over it.
 */
using System.Collections;
using UnityEngine;
using BestHTTP;
using Newtonsoft.Json;
using System.Text;

/************************************Api del server**************************************/
/* Clase que realiza las peticiones al server, una por cada accion*/

public class Server_api_real : Singleton<Server_api_real>, IServerImplementation
{

    /// <summary>
    /// Read once in the constructor from the "serverurl" config key; endpoint paths such as
    /// "runeapi/user" are appended with no separator, so the configured value must end where a path
    /// can follow.
    /// </summary>
    private string serverurl;
    /// <summary>
    /// Body text of the latest attempt, success or not, read by the public coroutines only after an
    /// OK status.
    /// </summary>
    private string lastResponseData;
    private int lastStatusCode;
    /// <summary>
    /// Attempt counter for the current sendRequest, reset at its start and capped at 3 by the loop
    /// condition.
    /// </summary>
    private int sentCount;

    /// <summary>
    /// The constructor is private, so the instance comes only through the Singleton base, and it
    /// reads the config at that point.
    /// </summary>
    Server_api_real()
    {
        serverurl = Singleton<ConfigManager>.Instance.getConfig("serverurl");
	}

	/*Clase que hace las peticiones*/
	private IEnumerator sendRequest(string url, string json)
	{
		// Presetting UNKNOWN_ERROR makes the loop condition true so the first attempt always runs,
		// even when the previous request ended OK.
		Singleton<Server_api>.Instance.lastResponse = Response_status.response_status_type.UNKNOWN_ERROR;
		sentCount = 0;
		// OK and APPLICATION_ERROR are final and stop the loop; connection and other HTTP errors
		// are retried. Example: a timeout, then a 500, then a 200 uses all three attempts and ends
		// OK; three timeouts end with CONNECTION_ERROR.
		while (Singleton<Server_api>.Instance.lastResponse != Response_status.response_status_type.OK && Singleton<Server_api>.Instance.lastResponse != Response_status.response_status_type.APPLICATION_ERROR && sentCount < 3)
        {
			// A new request object is built for every attempt, each with the same URL and body.
			HTTPRequest postRequest = new HTTPRequest(new System.Uri(this.serverurl + url), HTTPMethods.Post);
            postRequest.Timeout = System.TimeSpan.FromSeconds(15);
            postRequest.UseStreaming = false; 
            postRequest.DisableCache = true;
            postRequest.SetHeader("Content-Type", "application/json; charset=UTF-8");
            // The body is the UTF-8 encoding of the JSON, matching the charset declared in the
            // header.
            postRequest.RawData = new System.Text.UTF8Encoding().GetBytes(json);
            postRequest.Send();

			// The coroutine waits here until the request finishes, so Response is read only after
			// completion.
			yield return StartCoroutine(postRequest);
            // A null Response, as after a timeout or no connection, becomes CONNECTION_ERROR and
            // is retried.
            if (postRequest.Response != null)
            {
                lastResponseData = postRequest.Response.DataAsText;
                lastStatusCode = postRequest.Response.StatusCode;
                if (postRequest.Response.IsSuccess)
                {
                    Singleton<Server_api>.Instance.lastResponse = Response_status.response_status_type.OK;  
                }
                else if(lastStatusCode == 400)
                {
                    // A 400 reply carries an application error: its body is parsed as
                    // Response_error for callers to show, and the status is not retried.
                    Singleton<Server_api>.Instance.lastResponseError = JsonConvert.DeserializeObject<Response_error>(postRequest.Response.DataAsText);
                    Singleton<Server_api>.Instance.lastResponse = Response_status.response_status_type.APPLICATION_ERROR;
                }
                else
                {
                    // Any other failing status is logged with its code and message and retried
                    // while attempts remain.
                    string errorStr = "CONNECTION ERROR: ";
                    errorStr = errorStr + "StatusCode: " + lastStatusCode.ToString();
                    errorStr = errorStr + " Message: " + postRequest.Response.Message;
                    Debug.LogError(errorStr);
                    Singleton<Server_api>.Instance.lastResponse = Response_status.response_status_type.UNKNOWN_ERROR;
                }
            }
            else
            {
                Singleton<Server_api>.Instance.lastResponse = Response_status.response_status_type.CONNECTION_ERROR;
            }
            sentCount++;
		}
	}

	/*Clase que crea el usuario*/
	public IEnumerator create_user(Request_create_user request)
	{
        // Every public method below follows this sequence: serialize, wait for sendRequest, and on
        // OK parse lastResponseData into that endpoint's response type; on any other status
        // nothing is applied and the caller reads Server_api.lastResponse.
        string json = JsonConvert.SerializeObject(request);
        yield return StartCoroutine (sendRequest("runeapi/createuser", json));
        if (Singleton<Server_api>.Instance.lastResponse == Response_status.response_status_type.OK)
        {
            Response_create_user response_json = JsonConvert.DeserializeObject<Response_create_user>(lastResponseData);
			// ActualizaDatos passes the returned Auth_data to Server_api.setAuth, so later
			// requests can carry it.
			response_json.ActualizaDatos ();
		}
	}

	/*Clase que obtiene los datos del usuario logado*/
	public IEnumerator login(Request_login request_login)
	{
        string json = JsonConvert.SerializeObject(request_login);
        yield return StartCoroutine(sendRequest("runeapi/user", json));
		if (Singleton<Server_api>.Instance.lastResponse == Response_status.response_status_type.OK)
        {
            Response_login response_json = JsonConvert.DeserializeObject<Response_login>(lastResponseData);
			response_json.ActualizaDatos ();
		}
	}

    /*Clase que obtiene la lista de misiones de una zona*/
    public IEnumerator listQuests(Request_list_quests request)
    {
        string json = JsonConvert.SerializeObject(request);
        yield return StartCoroutine(sendRequest("runeapi/quests", json));
        if (Singleton<Server_api>.Instance.lastResponse == Response_status.response_status_type.OK)
        {
            Response_list_quests response_json = JsonConvert.DeserializeObject<Response_list_quests>(lastResponseData);
            response_json.ActualizaDatos();
            // The zone is taken from the request, since the analytics event is logged after the
            // reply has been applied.
            Singleton<AnalyticManager>.Instance.DesignEvent("listQuests:" + request.Zone);
        }
    }

    /*Clase que empieza una mision*/
    public IEnumerator start_quest(Request_start_quest request)
    {
        string json = JsonConvert.SerializeObject(request);
        yield return StartCoroutine(sendRequest("runeapi/startquest", json));
        if (Singleton<Server_api>.Instance.lastResponse == Response_status.response_status_type.OK)
        {
            Response_start_quest response_json = JsonConvert.DeserializeObject<Response_start_quest>(lastResponseData);
            response_json.ActualizaDatos();
            Singleton<AnalyticManager>.Instance.DesignEvent("startQuest:" + request.Idquest);
        }
    }

    /*Clase que envia la accion a realizar a la mision*/
    public IEnumerator play_turn(Request_play_turn request)
    {
        string json = JsonConvert.SerializeObject(request);
        yield return StartCoroutine(sendRequest("runeapi/playturn", json));
        if (Singleton<Server_api>.Instance.lastResponse == Response_status.response_status_type.OK)
        {
            Response_play_turn response_json = JsonConvert.DeserializeObject<Response_play_turn>(lastResponseData);
            response_json.ActualizaDatos();
            // Pos_run is used as an index into User.Team, so each chosen ability's position must
            // match the team order held by User after this turn's update.
            for(int i = 0; i < request.Choosed_abilities.Count; i++)
            {
                int runemal_id = Singleton<User>.Instance.Team[request.Choosed_abilities[i].Pos_run].Runemal_id;
                Singleton<AnalyticManager>.Instance.DesignEvent("playTurnAbility:" + runemal_id + ":" + request.Choosed_abilities[i].Ability);
            }
        }
    }

    /*Clase que pasa al siguiente combate*/
    public IEnumerator next_combat(Request_next_combat request)
    {
        string json = JsonConvert.SerializeObject(request);
        yield return StartCoroutine(sendRequest("runeapi/nextcombat", json));
        if (Singleton<Server_api>.Instance.lastResponse == Response_status.response_status_type.OK)
        {
            Response_next_combat response_json = JsonConvert.DeserializeObject<Response_next_combat>(lastResponseData);
            response_json.ActualizaDatos();
            Singleton<AnalyticManager>.Instance.DesignEvent("nextCombat:" + Singleton<Current_quest>.Instance.Quest.Id + ":" + Singleton<Current_quest>.Instance.Current_combat);
        }
    }

    /*Clase que actualiza o añade los runemales al equipo*/
    public IEnumerator set_team(Request_save_team request)
    {
        string json = JsonConvert.SerializeObject(request);
        yield return StartCoroutine(sendRequest("runeapi/setteam", json));
        if (Singleton<Server_api>.Instance.lastResponse == Response_status.response_status_type.OK)
        {
            Response_set_team response_json = JsonConvert.DeserializeObject<Response_set_team>(lastResponseData);
            response_json.ActualizaDatos();
            // The team is read after ActualizaDatos, so the events list the team as saved, one
            // event per member.
            for (int i = 0; i < Singleton<User>.Instance.Team.Count; i++)
            {
                Singleton<AnalyticManager>.Instance.DesignEvent("setTeam:" + Singleton<User>.Instance.Team[i].Runemal_id);
            }
        }
    }

    /*Clase que termina la mision*/
    public IEnumerator end_quest(Request_end_quest request)
    {
        string json = JsonConvert.SerializeObject(request);
        yield return StartCoroutine(sendRequest("runeapi/endquest", json));
        if (Singleton<Server_api>.Instance.lastResponse == Response_status.response_status_type.OK)
        {
            Response_end_quest response_json = JsonConvert.DeserializeObject<Response_end_quest>(lastResponseData);
            // Win or loss is decided from Information_turn before ActualizaDatos runs; a loss logs
            // only the quest id, while a win also logs coins, crystals and any capture offer.
            if(Singleton<Information_turn>.Instance.Died_user_runemals)
            {
                Singleton<AnalyticManager>.Instance.DesignEvent("endQuestLose:" + Singleton<Current_quest>.Instance.Quest.Id);
            }
            else
            {
                Singleton<AnalyticManager>.Instance.DesignEvent("endQuestWon:" + Singleton<Current_quest>.Instance.Quest.Id);
                Singleton<AnalyticManager>.Instance.DesignEvent("endQuestCoinsWon", response_json.Coins);
                Singleton<AnalyticManager>.Instance.DesignEvent("endQuestCrystalsWon", response_json.Crystals);
                if(response_json.Can_capture)
                {
                    Singleton<AnalyticManager>.Instance.DesignEvent("endQuestOfferCapture:" + response_json.Id_runemal);
                }
            }
            // Applied after the analytics, so the End_quest and User updates happen last.
            response_json.ActualizaDatos();
        }
    }

    /*Clase que compra un producto de la tienda*/
    public IEnumerator buy_product(Request_buy_product request)
    {
        string json = JsonConvert.SerializeObject(request);
        yield return StartCoroutine(sendRequest("runeapi/buyproduct", json));
        if (Singleton<Server_api>.Instance.lastResponse == Response_status.response_status_type.OK)
        {
            Response_buy_product response_json = JsonConvert.DeserializeObject<Response_buy_product>(lastResponseData);
            response_json.ActualizaDatos();
            Singleton<AnalyticManager>.Instance.DesignEvent("buyProduct:" + request.Product);
        }
    }

    /*Clase que obtiene la configuracion de qué productos mostrar en la tienda*/
    public IEnumerator shop_config(Request_shop_config request)
    {
        string json = JsonConvert.SerializeObject(request);
        // This endpoint path differs from the method name; the reply fills the shop configuration.
        yield return StartCoroutine(sendRequest("runeapi/shopconfigads", json));
        if (Singleton<Server_api>.Instance.lastResponse == Response_status.response_status_type.OK)
        {
            Response_shop_config response_json = JsonConvert.DeserializeObject<Response_shop_config>(lastResponseData);
            response_json.ActualizaDatos();
        }
    }

    /*Clase que usa una poción de energía en el quest*/
    public IEnumerator use_energy_potion(Request_use_energy_potion request)
    {
        string json = JsonConvert.SerializeObject(request);
        yield return StartCoroutine(sendRequest("runeapi/useepotion", json));
        if (Singleton<Server_api>.Instance.lastResponse == Response_status.response_status_type.OK)
        {
            Response_use_energy_potion response_json = JsonConvert.DeserializeObject<Response_use_energy_potion>(lastResponseData);
            response_json.ActualizaDatos();
            // Subtype 1 is logged as "smallElixir" and any other value as "bigElixir".
            string tipoPocion = request.Subtype == 1 ? "smallElixir" : "bigElixir";
            Singleton<AnalyticManager>.Instance.DesignEvent("useEnergyPortion:" + tipoPocion);
        }
    }

    /*Clase que usa pociones de runemal*/
    public IEnumerator use_runemal_potion_multiple(Request_use_runemal_potion_multiple request)
    {
        string json = JsonConvert.SerializeObject(request);
        // Sends the whole id list in one request and applies one combined reply.
        yield return StartCoroutine(sendRequest("runeapi/userpotionm", json));
        if (Singleton<Server_api>.Instance.lastResponse == Response_status.response_status_type.OK)
        {
            Response_use_runemal_potion_multiple response_json = JsonConvert.DeserializeObject<Response_use_runemal_potion_multiple>(lastResponseData);
            response_json.ActualizaDatos();
        }
    }

    /*Clase que vende un runemal del usuario*/
    public IEnumerator sell_runemal(Request_sell_runemal request)
    {
        string json = JsonConvert.SerializeObject(request);
        yield return StartCoroutine(sendRequest("runeapi/sellrunemal", json));
        if (Singleton<Server_api>.Instance.lastResponse == Response_status.response_status_type.OK)
        {
            Response_sell_runemal response_json = JsonConvert.DeserializeObject<Response_sell_runemal>(lastResponseData);
            // Price and Runemal_id are read from the dictionary by the user runemal id before
            // ActualizaDatos, so they are the values the runemal had when sold; the price is sent
            // as the event's value.
            int sellPrice = Singleton<Runemals>.Instance.Dictionary_runemals[request.User_runemal_id.ToString()].Sell_price;
            Singleton<AnalyticManager>.Instance.DesignEvent("sellRunemalsCoinsWon:" + Singleton<Runemals>.Instance.Dictionary_runemals[request.User_runemal_id.ToString()].Runemal_id, sellPrice);
            response_json.ActualizaDatos();
        }
    }

    /*Clase que evoluciona un runemal*/
    public IEnumerator evolve_runemal(Request_evolve_runemal request)
    {
        string json = JsonConvert.SerializeObject(request);
        yield return StartCoroutine(sendRequest("runeapi/evolverunemal", json));
        if (Singleton<Server_api>.Instance.lastResponse == Response_status.response_status_type.OK)
        {
            // Logged before the reply is applied, so the event names the Runemal_id the runemal
            // had before evolving.
            Singleton<AnalyticManager>.Instance.DesignEvent("evolvedRunemal:" + Singleton<Runemals>.Instance.Dictionary_runemals[request.User_runemal_id.ToString()].Runemal_id);
            Response_evolve_runemal response_json = JsonConvert.DeserializeObject<Response_evolve_runemal>(lastResponseData);
            response_json.ActualizaDatos();
        }
    }

    /*Clase que coge un runemal de la fuente*/
    public IEnumerator offer_fountain(Request_offer_fountain request)
    {
        string json = JsonConvert.SerializeObject(request);
        yield return StartCoroutine(sendRequest("runeapi/offerfountain", json));
        if (Singleton<Server_api>.Instance.lastResponse == Response_status.response_status_type.OK)
        {
            Response_offer_fountain response_json = JsonConvert.DeserializeObject<Response_offer_fountain>(lastResponseData);
            response_json.ActualizaDatos();
            // The event uses the runemal returned in the reply, read after it has been applied.
            Singleton<AnalyticManager>.Instance.DesignEvent("offerFountain:" + response_json.Captured_runemal.Runemal_id);
        }
    }

    /*Clase que captura el runemal de un combate*/
    public IEnumerator capture_runemal(Request_capture_runemal request)
    {
        string json = JsonConvert.SerializeObject(request);
        yield return StartCoroutine(sendRequest("runeapi/capturerunemal", json));
        if (Singleton<Server_api>.Instance.lastResponse == Response_status.response_status_type.OK)
        {
            Response_capture_runemal response_json = JsonConvert.DeserializeObject<Response_capture_runemal>(lastResponseData);
            response_json.ActualizaDatos();
            // Subtype 1 is logged as "normal" and any other value as "special"; the target id
            // comes from End_quest, which end_quest filled earlier in the quest.
            string tipoRuna = request.Subtype == 1 ? "normal" : "special";
            // The attempt is logged before its result, then success or failure follows as a
            // separate event.
            Singleton<AnalyticManager>.Instance.DesignEvent("tryCapture:" + tipoRuna + ":" + Singleton<End_quest>.Instance.Id_runemal);
            if (response_json.Captured)
            {
                Singleton<AnalyticManager>.Instance.DesignEvent("captureRunemal:succeed:" + response_json.Captured_runemal.Runemal_id);
            }
            else
            {
                Singleton<AnalyticManager>.Instance.DesignEvent("captureRunemal:fail:");
            }
        }
    }

    /*Clase que comprueba la versión del cliente*/
    public IEnumerator check_version(Request_check_version request)
    {
        string json = JsonConvert.SerializeObject(request);
        yield return StartCoroutine(sendRequest("runeapi/checkversion", json));
        if (Singleton<Server_api>.Instance.lastResponse == Response_status.response_status_type.OK)
        {
            Response_check_version response_json = JsonConvert.DeserializeObject<Response_check_version>(lastResponseData);
            // ActualizaDatos compares the returned versions with local config to set the client
            // and asset update flags and stores the device time offset.
            response_json.ActualizaDatos();
        }
    }

    /*Clase que añade el primer runemal al usuario*/
    public IEnumerator first_runemal(Request_first_runemal request)
    {
        string json = JsonConvert.SerializeObject(request);
        yield return StartCoroutine(sendRequest("runeapi/firstrunemal", json));
        if (Singleton<Server_api>.Instance.lastResponse == Response_status.response_status_type.OK)
        {
            // The response type is named Response_fist_runemal, as it stands.
            Response_fist_runemal response_json = JsonConvert.DeserializeObject<Response_fist_runemal>(lastResponseData);
            response_json.ActualizaDatos();
        }
    }

    /*Clase que añade recompenza de monedas por ver un anuncio recompensado*/
    public IEnumerator adreward_win_coins(Request_reward_coins request)
    {
        string json = JsonConvert.SerializeObject(request);
        // Same flow as the others, under this short path; the reply is applied with no analytics
        // event.
        yield return StartCoroutine(sendRequest("runeapi/rc", json));
        if (Singleton<Server_api>.Instance.lastResponse == Response_status.response_status_type.OK)
        {
            Response_reward_coins response_json = JsonConvert.DeserializeObject<Response_reward_coins>(lastResponseData);
            response_json.ActualizaDatos();
        }
    }
}
