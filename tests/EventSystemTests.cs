/*
 * Checks that the event hub keeps listeners apart by argument type under one key. A trigger with
 * no argument reaches only the plain listener, a float trigger reaches only the float listener,
 * and unsubscribing removes only the listener given.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class EventSystemTests : SceneTest
{
    [Fact]
    public void ListenersHearTheirEventWithAndWithoutArgumentAndStopWhenUnsubscribed()
    {
        Host.Build(() => new GameObject("EventSystem").AddComponent<EventSystem>());
        var heard = new List<string>();
        UnityEngine.Events.UnityAction plain = () => heard.Add("plain");
        UnityEngine.Events.UnityAction<float> withFloat = v => heard.Add("float " + v);
        UnityEngine.Events.UnityAction<string> withString = s => heard.Add("string " + s);

        // The string listener is subscribed but not triggered at first. It is therefore absent
        // from the first list and is the only one heard after the other two stop.
        EventSystem.StartListening(EventKey.GameOver, plain);
        EventSystem.StartListening(EventKey.GameOver, withFloat);
        EventSystem.StartListening(EventKey.GameOver, withString);
        EventSystem.TriggerEvent(EventKey.GameOver);
        EventSystem.TriggerEvent(EventKey.GameOver, 2.5f);
        Assert.Equal(new[] { "plain", "float 2.5" }, heard);

        heard.Clear();
        EventSystem.StopListening(EventKey.GameOver, plain);
        EventSystem.StopListening(EventKey.GameOver, withFloat);
        EventSystem.TriggerEvent(EventKey.GameOver);
        EventSystem.TriggerEvent(EventKey.GameOver, 1f);
        EventSystem.TriggerEvent(EventKey.GameOver, "TIME OVER");
        Assert.Equal(new[] { "string TIME OVER" }, heard);
    }
}
