/*
 * Extends GeneralEffect so that every play also starts an inspector-assigned particle system.
 * Instance points at the most recently awakened copy.
 */
using UnityEngine;
public class GeneralEffectWithParticle : GeneralEffect {

    #region Singleton
    public static GeneralEffectWithParticle Instance;

    void Awake()
    {
        Instance = this;
    }
    #endregion

    [SerializeField]
    private ParticleSystem particleEffect;

	/// <summary>
	/// The parameterless Play goes through the positioned overload at the origin, so both paths run
	/// the base effect and the particles.
	/// </summary>
	public override void Play () {
		this.Play(Vector3.zero);
    }	

	public override void Play(Vector3 position)
	{
        base.Play(position);
        particleEffect.Play();
    }
}
