/*
 * Outcome codes for a server call: negatives are errors, 0 is success and 1 means cancelled by the
 * user.
 */
using UnityEngine;

public class Response_status {
  public Response_status(){}

  public enum response_status_type {
    UNKNOWN_ERROR = -3,
    APPLICATION_ERROR = -2,
    CONNECTION_ERROR = -1,
    OK = 0,
    CANCELLED_BY_USER = 1
  };

}
