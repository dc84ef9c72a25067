/*
 * Pools coin effect objects for one reference point. InitCoinManager must run first: it supplies
 * the transform whose position places new coins, the transform whose local angle rotates them, and
 * the parent for new instances. GetAvailableCoinObject returns the first coin that is not playing,
 * or creates a new one, and marks it playing either way.
 */
using System.Collections.Generic;

using UnityEngine;

public class CoinEffectManager : MonoBehaviour 
{
    [SerializeField]
    private Transform coinPrefab;

    private Transform refAngleObject;
    private Transform refPositionObject;

    private Transform coinContainer;

    private int refId;

    public Vector3 RefPosition
    {
        get
        {
            return refPositionObject.position;
        }
    }

    public Vector3 RefAngle
    {
        get
        {
            return refAngleObject.localEulerAngles;
        }
    }

    private List<CoinEffectObject> coinEffects = new List<CoinEffectObject>();

    public void InitCoinManager(Transform refAngleObject, Transform refPositionObject , Transform coinContainer, int id)
    {
        this.refAngleObject = refAngleObject;
        this.refPositionObject = refPositionObject;

        this.coinContainer = coinContainer;

        this.refId = id;
    }

    public CoinEffectObject GetAvailableCoinObject()
    {
        // A linear scan. Coins are never removed from the pool, so its size matches the most coins
        // that have played at once.
        for (int i = 0; i < coinEffects.Count; i++)
        {
            if(!coinEffects[i].IsPlaying)
            {
                coinEffects[i].IsPlaying = true;
                return coinEffects[i];
            }
        }

        // if there is no available one, instantiate new one
        Transform newCoin = Instantiate(coinPrefab);
        // The parent is set first, so zeroing the local position and scale puts the new coin at
        // the container's origin.
        newCoin.parent = coinContainer;
        newCoin.localPosition = Vector3.zero;
        newCoin.localScale = Vector3.one;

        CoinEffectObject coinObject = newCoin.GetComponent<CoinEffectObject>();
        coinObject.IsPlaying = true;
        coinEffects.Add(coinObject);

        return coinObject;
    }
}
