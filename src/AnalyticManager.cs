using UnityEngine;

public class AnalyticManager : Singleton<AnalyticManager>
{
    protected AnalyticManager(){}

    public void Awake()
    {
    }

    public void Start()
    {
    }

    /// <summary>
    /// A business event occurs when a user purchases something on teh page
    /// </summary>
    /// <param name="evento">The ID for the event</param>
    /// <param name="currency">Currency type "USD"</param>
    /// <param name="amount">Total Price</param>
    public void BusinesEvent(string evento, string currency, int amount){
        // Forwards straight to GameAnalytics with no validation; amount is an integer, so
        // fractional prices must be scaled by the caller.
        GA.API.Business.NewEvent(evento, currency, amount);
    }

    /// <summary>
    /// A general event.
    /// </summary>
    /// <param name="evento">The event unique identifier.</param>
    public void DesignEvent(string evento, float value){
        // The value is sent alongside the event id, letting the same id carry different numbers.
        GA.API.Design.NewEvent(evento, value);
    }

    /// <summary>
    /// A general event without extra value
    /// </summary>
    /// <param name="evento">The event unique identifier.</param>
    public void DesignEvent(string evento){
        GA.API.Design.NewEvent(evento);
    }
}
