/*
 * Runs a tutorial loaded from a Resources TextAsset whose JSON holds "TutorialName" and a
 * "TutorialEntries" array. StartTutorial parses it and shows the entry at the given index. An
 * entry with a prefab name replaces the previous step object; one without reuses the previous
 * step's component with new data. Entries report back through the Tutorial* methods, which raise
 * the static events; TutorialDidHide advances the index, and going past the last entry ends the
 * tutorial and triggers "OnTutorialEnd" with its name.
 */
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

namespace CalviNor {
	public class TutorialManager : Singleton<TutorialManager> {
		private List<JSONNode> tutorialEntriesData;
        private GameObject previousTutorial;
		

        public static event TutorialEventDelegate OnTutorialWillShow;
        public static event TutorialEventDelegate OnTutorialDidShow;
        public static event TutorialEventDelegate OnTutorialWillHide;
        public static event TutorialEventDelegate OnTutorialDidHide;
        public static event TutorialEventDelegate OnTutorialButtonOnClick;
        public static event TutorialEventDelegate OnTutorialDidFinish;

		public delegate void TutorialEventDelegate(TutorialEntry t);

        public virtual Transform TargetTutorialTransform
        {
            get {
				// This path is looked up on every access, so the object must exist whenever a
				// prefab entry is shown.
				return GameObject.Find("Canvas/PopUp_Panel").transform;
            }
        }

        public virtual Transform TargetCanvasTransform
        {
            get {
				return GameObject.Find("Canvas/").transform;
            }
        }

        public virtual Transform TargetGameContentTransform
        {
            get {
				return PlanetController.Instance.transform;
            }
        }

        public int CurrentTutorialIndex { get; private set; }
        public GameObject CurrentTutorial { get; private set; }
        public string CurrentTutorialName{ get; private set; }

		protected override void Awake(){
			base.Awake();
			tutorialEntriesData = new List<JSONNode>();
            CurrentTutorialIndex = 0;
        }

		protected virtual void InitTutorialEntries(string data){
			tutorialEntriesData.Clear();
            JSONNode jsonData = JSON.Parse(data);
			JSONArray entriesData = jsonData["TutorialEntries"].AsArray;
           
            if(jsonData["TutorialName"]!=null )
            {
                CurrentTutorialName = jsonData["TutorialName"].Value;
            }
            else
            {
                // A missing name becomes "NA", which is what OnTutorialEnd then carries.
                CurrentTutorialName = "NA";
            }
			tutorialEntriesData.AddRange(entriesData.Childs);
        }

		public virtual void StartTutorial(string tutorialConfigFileName,int index=0){
			TextAsset data = Resources.Load(tutorialConfigFileName) as TextAsset;
			// The config must be a TextAsset under a Resources folder, or data is null here.
			InitTutorialEntries(data.text);
			CurrentTutorialIndex = index;
			PrepareTutorial();
		}
		
        public virtual void NextTutorial() {
            CurrentTutorialIndex++;                      
            PrepareTutorial();
        }

        protected virtual void PrepareTutorial() {
            // With 3 entries, indices 0 to 2 are shown and moving on to 3 finishes; a start index
            // at or past the count finishes at once.
            if (CurrentTutorialIndex >= tutorialEntriesData.Count) {
                TutorialDidFinish(null);
                return;
            }
            Debug.Log("currentTutorialIndex: "+CurrentTutorialIndex);
            ShowTutorial(CurrentTutorialIndex);
           
        }

        public virtual void ShowTutorial(int index) {


			string prefabName = (string) tutorialEntriesData[index][TutorialEntry.KEY_PREFAB_NAME];

			TutorialEntry tutorial = null;
			// An entry without a prefab reuses the previous object, so the first entry shown must
			// name a prefab for tutorial to be set.
			if(!string.IsNullOrEmpty(prefabName)){
				
				if(previousTutorial!=null){
					Destroy(previousTutorial);
				}

				Object prefab = Resources.Load(prefabName);
				if(prefab== null){
					Debug.Log("Prefab not found! :"+prefabName);
				}
				GameObject tutorialObj = Instantiate(prefab) as GameObject;
                // Passing false keeps the prefab's local layout instead of its world position.
                tutorialObj.transform.SetParent(TargetTutorialTransform,false);

                tutorial = tutorialObj.GetComponent<TutorialEntry>();
                previousTutorial = tutorialObj;
			}else{
				if(previousTutorial!=null){
					tutorial = previousTutorial.GetComponent<TutorialEntry>();
				}
			}

            CurrentTutorial = tutorial.gameObject;
			tutorial.SetData(tutorialEntriesData[index]);
            tutorial.Show();
        }

        public virtual bool CheckIsCheckPoint(int index) {
			// True when the entry names its own prefab, so it can be shown without the previous
			// step's object.
			return !string.IsNullOrEmpty((string) tutorialEntriesData[index][TutorialEntry.KEY_PREFAB_NAME]);
		}

        public virtual void TutorialWillShow(TutorialEntry t){

            if (OnTutorialWillShow != null) {
				OnTutorialWillShow(t);
			}
		}

		public virtual void TutorialDidShow(TutorialEntry t){

            if (OnTutorialDidShow != null) {
				OnTutorialDidShow(t);
			}
		}

		public virtual void TutorialWillHide(TutorialEntry t){

            if (OnTutorialWillHide != null) {
				OnTutorialWillHide(t);
			}
		}

		public virtual void TutorialDidHide(TutorialEntry t){

            if (OnTutorialDidHide != null) {
				OnTutorialDidHide(t);
			}
           // Listeners run before NextTutorial, so they still see the old index and step.
           NextTutorial();
		}

		public virtual void TutorialButtonOnClick(TutorialEntry t){

            if (OnTutorialButtonOnClick != null) {
				OnTutorialButtonOnClick(t);
			}
            // Hide starts the entry's hide sequence; in SimpleTutorialEntry that ends in
            // TutorialDidHide and so in the next step.
            t.Hide();
		}

		public virtual void TutorialDidFinish(TutorialEntry t){
	        GameSave.IsTutorial = false;
            if (OnTutorialDidFinish != null) {
				OnTutorialDidFinish(t);
			}
			//Remove last Tutorial
			CurrentTutorial.SetActive(false);
			// CurrentTutorial, the last step shown, is deactivated and destroyed before the end
			// event fires.
			Destroy(CurrentTutorial);
            EventManager.TriggerEvent("OnTutorialEnd", CurrentTutorialName);
            
        }
	}
}
