/*
 * Holds a list of key-to-targets entries and, when asked, runs the targets of every entry whose
 * key matches the given key.
 */
using UnityEngine;
using System;

/// <summary>
/// KEY系」イベント発生源
/// 
/// KEY発行に対して発生するイベント発生源
/// </summary>
[AddComponentMenu("FU2/Event/Event Invoker (Key)")]
public class KeyEventInvoker : EventInvoker 
{
    /// <summary>
    /// イベントデータ
    /// </summary>
    [Serializable]
    public class EventData
    {
        [Tooltip("アニメーション等で指定できる発生させたいイベントの識別子です。")]
        [DisplayName("イベントの管理名")]
        [DisallowNullOrEmpty]
        public string key = string.Empty;

        [Tooltip("イベントのキーが一致したときに呼び出すイベントです。")]
        [DisplayName("呼び出すイベント")]
        [DisallowNullOrEmpty]
        public EventManager[] targets = new EventManager[0];
    }

    /// <summary>
    /// イベント情報
    /// </summary>
    [DisplayName("イベント情報")]
    public EventData[] events = new EventData[0];
    
    /// <summary>
    /// イベント発生
    /// </summary>
    /// <param name="key">指定したキー</param>
    public void EventInvoke( string key = null )
    {
        foreach( var e in events )
        {
            // A null or empty key matches every entry, and entries with duplicate keys each fire,
            // in array order.
            if( string.IsNullOrEmpty(key) || key == e.key )
            {
                // Calls the EventInvoke overload that takes an EventManager array, not this
                // method.
                EventInvoke( e.targets );
            }
        }
    }
}
