/*
 * Reads messageName from an incoming JSON string and broadcasts the whole JSON to the method of
 * that name on this object and its children.
 */
using UnityEngine;

public class UnityMessageReceiver : MonoBehaviour
{
    public class MessageBase
    {
        public string messageName;
    }

    void OnUnityMessageReceive(string json)
    {
        MessageBase msgBase = BTJsonUtil.DeserializeAs<MessageBase>(json);
        BroadcastMessage(msgBase.messageName, json, SendMessageOptions.DontRequireReceiver);
    }
}
