/*
 * Server calls for login, quests, turns, team, user creation and the shop. Each takes a request
 * object and returns an IEnumerator, so the caller steps it as a coroutine rather than getting a
 * result directly.
 */
using System.Collections.Generic;
using SimpleJson;
using System.Collections;

public interface IServerImplementation
{
  IEnumerator login (Request_login request_login);
  IEnumerator listQuests (Request_list_quests request);
  IEnumerator start_quest(Request_start_quest request);
  IEnumerator play_turn(Request_play_turn play_turn);
  IEnumerator next_combat(Request_next_combat request);
  IEnumerator set_team(Request_save_team request);
  IEnumerator create_user ( Request_create_user request );
  IEnumerator buy_product ( Request_buy_product request );
  IEnumerator shop_config( Request_shop_config request );
}
