/*
 * One pooled coin effect. SetInit places and rotates it and picks one of its coin and sprite pairs
 * at random. SetData then moves only that coin, scales the whole object and tints only that
 * sprite.
 */
using UnityEngine;

public class CoinEffectObject : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer[] sprites;

    [SerializeField]
    private Transform[] coins;

    private SpriteRenderer currentSprite;
    private Transform currentCoin;

    private bool isPlaying;
    public bool IsPlaying
    {
        get
        {
            return isPlaying;
        }
        set
        {
            isPlaying = value;
        }
    }

    public void SetInit(Vector3 position, Vector3 rotation)
    {
        transform.position = position;
        transform.localEulerAngles = rotation;

        // pick a random coin
        int randomIndex = Random.Range(0, sprites.Length);
        // sprites and coins are paired by index, so coins needs at least as many entries as
        // sprites.
        currentCoin = coins[randomIndex];
        currentSprite = sprites[randomIndex];
    }

    public void SetData(Vector3 position, Vector3 scale, Color color)
    {
        currentCoin.localPosition = position;
        transform.localScale = scale;
        currentSprite.color = color;
    }
}
