/*
 * Plays one pooled fly-to-target effect. A PlayEffect call places an icon, plus a value text for
 * coins, at a start point. Update then moves it over animationTime seconds along curves toward an
 * offset while fading the icon, text and tail, and finally hides everything and runs the callback.
 * While an effect is playing, further PlayEffect calls are ignored.
 */
using UnityEngine;
using CalviNor;

public class TapAnimation : MonoBehaviour {
	private const float rotateConst = 20f;

	/*Input*/
	[SerializeField]
	private GameObject currencyIcon;
	[SerializeField]
	private GameObject textObject;
	[SerializeField]
	private GameObject tail;
	[SerializeField]
	private Sprite[] currencySprites;
	[SerializeField]
	private Sprite gemSprite;

	[SerializeField] private float animationTime = 0.5f;
	[SerializeField] private float amp = 2f;
	[SerializeField] private Color32 mainColor = new Color32(0x00,0xD9,0x96,0xFF);
	[SerializeField] private float textDisapperPoint = 0.75f;

	public AnimationCurve animationPath;
	public AnimationCurve animationSpeed;
	public AnimationCurve animationAlpha;
	public AnimationCurve tailAnimationAlpha;

	/*Default*/
	private float xDistance;
	private float yDistance;
	private Vector3 zVector = new Vector3(0f, 0f, 1f);
	private Vector3 textOffset = new Vector3(0.25f, 0f, 0f);
	private TextMesh m_TextNumber;
	private SpriteRenderer m_IconSprite;
	private Transform m_PlayingText;
	protected Renderer[] m_TailRenderers;

	private bool isPlaying;
	private Vector3 position;
	private Color iconColor;
	private Transform icon;
	private int playingIcon;
	private GameObject playingObject;
	private MethodVoid callback;

	private float count;
	private Vector3 nextPosition;
	private float nextAlpha;
	private float nextTailAlpha;

	public TextMesh TextNumber {
		get {
			if(m_TextNumber == null) {
				m_TextNumber = textObject.GetComponent<TextMesh>();
			}
			return m_TextNumber;
		}
	}

	public SpriteRenderer IconSprite {
		get {
			if(m_IconSprite == null) {
				m_IconSprite = currencyIcon.GetComponent<SpriteRenderer>();
			}
			return m_IconSprite;
		}
	}

	public Transform PlayingText {
		get {
			if(m_PlayingText == null) {
				m_PlayingText = textObject.transform;
			}
			return m_PlayingText;
		}
	}

	public Renderer[] TailRenderers {
		get {
			if(m_TailRenderers == null) {
				m_TailRenderers = tail.GetComponentsInChildren<Renderer>(true);
			}
			return m_TailRenderers;
		}
	}

	public bool IsPlaying {
		get {
			return isPlaying;
		}
	}

	public void PlayEffect(MethodVoid callback, Vector3 position, float xDistance, float yDistance, string textValue) {
		if(isPlaying) {
			return;
		}
		this.position = position;
		this.xDistance = xDistance;
		this.yDistance = yDistance;
		// The coin variant picks a random currency sprite and shows the text, tinted with
		// mainColor.
		playingIcon = Random.Range(0, currencySprites.Length);
		playingObject = currencyIcon;
		playingObject.SetActive(true);
		textObject.SetActive(true);
		IconSprite.sprite = currencySprites[playingIcon];
		icon = playingObject.transform;
		TextNumber.text = textValue;
		icon.position = position;
		icon.localEulerAngles = Vector3.zero;
		PlayingText.position = position + textOffset;
		iconColor = mainColor;
		this.callback = callback;
		count = 0f;
		isPlaying = true;
	}

	public void PlayEffect(MethodVoid callback, Vector3 position, float xDistance, float yDistance) {
		if(isPlaying) {
			return;
		}
		this.position = position;
		this.xDistance = xDistance;
		this.yDistance = yDistance;
		playingObject = currencyIcon;
		playingObject.SetActive(true);
		IconSprite.sprite = gemSprite;
		icon = playingObject.transform;
		icon.position = position;
		icon.localEulerAngles = Vector3.zero;
		// The gem variant does not activate the text object and draws the gem sprite with a plain
		// white tint.
		iconColor = new Color(1f, 1f, 1f, 1f);
		this.callback = callback;
		count = 0f;
		isPlaying = true;
	}

	public void SetTailAlpha(float a) {
		foreach(var r in TailRenderers) {
			// The tail alpha is halved, so a curve value of 1 gives 0.5 on each tail material's
			// _TintColor.
			r.material.SetColor("_TintColor", new Color(1f,1f,1f,a * .5f));
		}
	}

	void Update() {
		if(isPlaying) {
			if(count < 1f) {
				// count is normalized progress: with animationTime 0.5, each second of frames adds
				// 2, so the motion lasts about half a second. count can overshoot 1 on the last
				// moving frame.
				count += Time.deltaTime / animationTime;
				float speed = animationSpeed.Evaluate(count);
				// animationSpeed maps time to the fraction of distance travelled, and x also gets
				// a sideways bulge of animationPath(speed) times amp. At speed 1 the icon sits at
				// position plus (xDistance, yDistance), plus whatever bulge the path curve still
				// gives.
				nextPosition = position + new Vector3(xDistance * speed + animationPath.Evaluate(speed) * amp, yDistance * speed);
				icon.position = nextPosition;
				nextAlpha = animationAlpha.Evaluate(count);
				nextTailAlpha = tailAnimationAlpha.Evaluate(count);
				IconSprite.color = new Color(iconColor.r, iconColor.g, iconColor.b, nextAlpha);
				SetTailAlpha(nextTailAlpha);
				// Before textDisapperPoint the text follows the icon. After it, the text drifts up
				// 0.1 per frame and the icon spins 20 degrees per frame.
				if(count < textDisapperPoint) {
					PlayingText.position = nextPosition + textOffset;
				} else {
					icon.Rotate(rotateConst * zVector);
					PlayingText.position += new Vector3(0, 0.1f, 0);
				}
				mainColor.a = (byte)(nextAlpha * 255f);
				TextNumber.color = mainColor;
			} else {
				// Resets the icon to its start point and full tint before hiding it. isPlaying is
				// cleared before the callback runs, so the callback can start a new effect on this
				// same instance.
				icon.position = position;
				IconSprite.color = iconColor;
				playingObject.SetActive(false);
				textObject.SetActive(false);
				isPlaying = false;
				if(callback != null) {
					callback();
				}
			}
		}
	}
}
