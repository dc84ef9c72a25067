/*
 * Keeps a Text component showing the localized string for its key, and refreshes it whenever
 * Localization raises localizeUpdate while the object is enabled.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Parse;

namespace CalviNor
{
	[RequireComponent(typeof(Text))]
	public class Localize : MonoBehaviour
	{
		public string key;
		private Text textField;
		private bool mStarted = false;
		
		private void Awake()
		{
			textField = GetComponent<Text>();
		}

		private void OnEnable()
		{
			Localization.localizeUpdate += OnLocalize;
			
			// On first activation OnEnable runs before Start, so the first refresh waits for
			// Start; later re-enables refresh at once to catch changes missed while disabled.
			if (mStarted){
				OnLocalize();
			}
		}

		private void OnDisable()
		{
			Localization.localizeUpdate -= OnLocalize;
		}

		void Start()
		{
			mStarted = true;
			OnLocalize();
		}

		public void OnLocalize()
		{
			if (!(string.IsNullOrEmpty(key))  && textField)
			{
				Localization.SetText(key, ref textField);
			}
		}
		
		public void LocalizeByKey(string key)
		{
			this.key = key;
			OnLocalize();
		}
	}
}
