/*
 * Loads every actor prefab in the Resources folder named by m_sActorFolderName when Awake runs,
 * and stores each one under its prefab name. PlayActor creates a copy of a named prefab, parents
 * it, adds it to the active list and passes it the notice through SetNotice. Each Actor subclass
 * then runs its chain of callbacks and ends with CompleteNotification. CompleteNotification can
 * send an Ack_NoticeRead, takes the actor off the active list and destroys it. The name queries
 * and SendMessageActor work only on actors that are still active.
 */
using UnityEngine;
using System.Collections.Generic;
using DLL_Common.Protocol.GameRoom;
using System;

/// <summary>
/// 액터 클래스 
/// </summary>
public class Actor : MonoBehaviour {
   
    public virtual void SetNotice<T>(T _notice)
    {

    }

    /// <summary>
    /// 연출을 실행한다.
    /// </summary>
    protected virtual void PlayActor()
    { 
    }

    /// <summary>
    /// Each actor chain must call this as its last step, because the GameObject is destroyed here
    /// and gets no more callbacks.
    /// </summary>
    protected void CompleteNotification( bool _needAck , long _seq ) 
    {
        if( _needAck ) 
        {
            // The ack carries the room id, the local user id and the notice's sequence number, so
            // the server can tell which notice was read.
            Ack_NoticeRead ackData = new Ack_NoticeRead();
            ackData.grid = MonoSingleton<WebSocketGameManager>.instance.gamematch.rID;
            ackData.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
            ackData.nSeq = _seq;
            MonoSingleton<WebSocketGameManager>.instance.SendBinData(GameRoomProtocolType.Ack_NoticeRead, ackData);
        }
        ActorManager.Instance.CompleteActiveActor( this.gameObject ); 
		UnityEngine.Object.Destroy( this.gameObject );
    }
}

/// <summary>
/// 액터매니저
/// </summary>
public class ActorManager : MonoBehaviour {


    private static ActorManager _instance;
 
    public static ActorManager Instance {
        get {
            // Unity's bool conversion treats a destroyed instance as missing, so a stale reference
            // is looked up again or created again.
            if (!_instance) {
                // check if an ActorManager is already available in the scene graph
                _instance = FindObjectOfType (typeof(ActorManager)) as ActorManager;
                
                // nope, create a new one
                if (!_instance) {
                    var obj = new GameObject ();
                    obj.name = "ActorManager";

                    _instance = obj.AddComponent (typeof(ActorManager)) as ActorManager;
                }
            }
            
            return _instance;
        }
    }


    private Transform tran;
    public Transform trRootActor;

    public string m_sActorFolderName = string.Empty;

    //액터 리스트 전부 
    public Dictionary<string, GameObject> registeredActorsDic = new Dictionary<string, GameObject>();

    //보여주고 있는 액터
    public List<GameObject> lsActiveActor = new List<GameObject>();

    void Awake () {
        tran = this.gameObject.transform;
        lsActiveActor.Clear();
        // 리소스의 액터 폴더에서 프리팹을 전부 가져온다. 
        GameObject[] rscActors = Resources.LoadAll<GameObject>(@m_sActorFolderName);

        // Two prefabs with the same name make Dictionary.Add throw and stop the loop.
        for (int i = 0; i < rscActors.Length; i++) {
            //액터이름, 액터객체
            registeredActorsDic.Add(rscActors[i].name, rscActors[i]);
        }
    }

    public void PlayActor<T>( string _name , T noti)
    {
        // A name that is not registered throws KeyNotFoundException.
        GameObject go = Instantiate(registeredActorsDic[_name]);
        // Setting the name to the registry key drops Unity's "(Clone)" suffix, so IsActiveActor
        // and GetActor can find the actor by _name.
        go.name = _name;
        lsActiveActor.Add(go);

        if (trRootActor != null)
        {
            Util.AttachTransform(go, trRootActor);
        }
        else
        {
            Util.AttachTransform(go, tran);
        }

        // This runs last so the actor is already registered and parented, even if it completes and
        // removes itself at once. The prefab needs an Actor component, or this line throws.
        go.GetComponent<Actor>().SetNotice<T>( noti );
    }

    public void SendMessageActor( string _messageName ) 
    {
        foreach(GameObject go in lsActiveActor)
        {
            go.SendMessage( _messageName , SendMessageOptions.DontRequireReceiver );
        }
    }

    public void CompleteActiveActor( GameObject _actor )
    {
        // Removal compares references, so removing an actor that is not in the list does nothing.
        lsActiveActor.Remove(_actor);
    }

    public bool IsActiveActor( string _name)
    {
        // Only the first actor with a matching name is checked.
        return null != lsActiveActor.Find(p => p.name == _name);
    }

    public GameObject GetActor( string _name)
    {
        return lsActiveActor.Find(p => p.name == _name);
    }




}
