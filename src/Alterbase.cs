/*
 * A badge that listens to one named EventManager event carrying an int count and shows
 * noticeEffect while that count is above zero. It is set up either by Init with a Hashtable keyed
 * by the KEY_ constants or, with autoInit, on enable from AlterCenter's last recorded value. Once
 * set up, it subscribes on enable and replays the last recorded count, and it unsubscribes on
 * disable. Unless ignoreGlobalEvent is set, it also follows "AlterGlobalEvent", where ForceHide
 * hides it and blocks updates until another action arrives.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Alterbase : MonoBehaviour
{
    [SerializeField]
    protected bool autoInit;
    [SerializeField]
    protected bool ignoreGlobalEvent;
    public enum GlobalAction{
        None,
        Resume,
        ForceHide
    }
    [SerializeField]
    protected GameObject noticeEffect;

    public const string KEY_ALTER_NAME = "ALTER_NAME";
    public const string KEY_COUNT = "COUNT";
    public const string KEY_IGNORE_GLOBAL_EVENT = "IGNORE_GLOBAL_EVENT";
    public const string KEY_GLOBAL_ALTER_ACTION = "GLOBAL_ALTER_ACTION";

    [SerializeField]
    protected string listeningEvent = string.Empty;
    protected bool isInited;
    protected GlobalAction currentAction;

    // Use this for initialization
    public virtual void Init (Hashtable paras) {
        // Init takes effect once; later calls only log a warning, so a second call cannot change
        // the listened event.
        if(!isInited){
            // The Hashtable must hold all three keys: unboxing a missing KEY_IGNORE_GLOBAL_EVENT
            // or KEY_COUNT entry throws.
            listeningEvent = (string)paras[KEY_ALTER_NAME];
            ignoreGlobalEvent = (bool)paras[KEY_IGNORE_GLOBAL_EVENT];
            VisualEffect((int)paras[KEY_COUNT]);
            ListenAlterEvent(true);

            isInited = true;
        }else{
            Debug.LogWarning("Alter is inited!");
        }
	}

    protected virtual void VisualEffect(int count){
        //Global check
        if(currentAction == GlobalAction.ForceHide){
            return;
        }
      
        // A count of 0 hides the effect and a count of 3 shows it; negative counts also hide it.
        noticeEffect.SetActive(count>0);
    }

    protected virtual void Hide(){
        noticeEffect.SetActive(false);
    }

    protected virtual void RestoreFromLastEvent(){
        object count;
        if(AlterCenter.Instance.EventLastRecord.TryGetValue(listeningEvent,out count)){
             VisualEffect((int)count);
        }
    }

    protected virtual void OnEnable(){
        if (isInited) {
            ListenAlterEvent(true);
            RestoreFromLastEvent();
        } else {
            // Auto-setup needs a non-empty event name and starts from the recorded count, or from
            // 0 if nothing has been recorded yet.
            if (autoInit && !string.IsNullOrEmpty(listeningEvent) ) {
                Hashtable paras = new Hashtable();
                paras[KEY_ALTER_NAME] = listeningEvent;
                paras[KEY_IGNORE_GLOBAL_EVENT] = false;
                object count;
                if(AlterCenter.Instance.EventLastRecord.TryGetValue(listeningEvent,out count)){
                    paras[KEY_COUNT] = (int)count;
                } else{
                    paras[KEY_COUNT] = 0;
                }
                
                Init(paras);
            }
        }
    }

    protected void ListenAlterEvent(bool status){
        if(status){
            EventManager.StartListening(listeningEvent,OnStatusChanged);
            // ignoreGlobalEvent is read on both subscribe and unsubscribe, so the two sides match
            // only if the flag is unchanged in between.
            if (!ignoreGlobalEvent) {
                EventManager.StartListening("AlterGlobalEvent", OnGlobalEventReceived);
            }
        }else{
            EventManager.StopListening(listeningEvent,OnStatusChanged);
            if(!ignoreGlobalEvent){
                EventManager.StopListening("AlterGlobalEvent", OnGlobalEventReceived);
            }
        }
    }

    protected virtual void OnDisable(){
       if(isInited){
           ListenAlterEvent(false);
       }
    }

    protected virtual void OnStatusChanged(object result){
        VisualEffect((int)result);
    }

    protected virtual void OnGlobalEventReceived(object result) {
        // The payload must be a boxed int matching GlobalAction: 0 None, 1 Resume, 2 ForceHide.
        // Because currentAction is stored, None also lifts an earlier ForceHide without redrawing.
        currentAction = (GlobalAction)(int)result;
        switch (currentAction) {
            case GlobalAction.ForceHide:
                Hide();
                break;
            case GlobalAction.Resume:
                RestoreFromLastEvent();
                break;
            default: break;
        }
    }
}
