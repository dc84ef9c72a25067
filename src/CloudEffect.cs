/*
 * Takes clouds from the reusable object pool, parents them under this transform and spreads them
 * around a circle by rotating each one on Z. Start first sets CloudMovement's shared speed and a
 * random shared direction of 1 or -1, then generates amount clouds.
 */
using UnityEngine;

public class CloudEffect : MonoBehaviour {

    [SerializeField]
    protected Sprite[] cloudImages;
    [SerializeField]
    protected float randomSpeedMin;
    [SerializeField]
    protected float heightMax = 9;
    [SerializeField]
    protected float heightMin = 8;
    [SerializeField]
    protected int amount = 10;
    [SerializeField]
    protected bool randomDistribution = true;
    [SerializeField]
    protected float speed = 1;
    [SerializeField]
    protected float randomSpeedMax = 1;

    void Start()
    {
        CloudMovement.GlobalSpeed = speed;
        // The integer Random.Range excludes 100, so the roll is 0 to 99. An even roll gives 1 and
        // an odd roll gives -1.
        CloudMovement.GlobalDirection = Random.Range(0, 100) % 2 == 0 ? 1 : -1;
        GenerateClouds(amount);
    }

    public void GenerateClouds(int amount)
    {
        // Makes twice as many angle slots as clouds. For 10 clouds that is 20 angles, 18 degrees
        // apart.
        var angles = GenerateAngleList(amount * 2);

        for (int i = 0; i < amount; i++)
        {
            GameObject cloud = CalviNor.ReuseableObjectManager.Instantiate("Style/Cloud", Vector3.zero, Quaternion.identity);
            cloud.transform.SetParent(transform);
            cloud.transform.localPosition = Vector3.zero;
            
            SpriteRenderer sr = cloud.GetComponentInChildren<SpriteRenderer>();
            if(sr != null)
            {
                // Sprites are used in order and wrap back to the first when there are more clouds
                // than images.
                sr.sprite = cloudImages[i % cloudImages.Length];
            }

            CloudMovement movement = cloud.GetComponent<CloudMovement>();
            if(movement != null)
            {
                movement.SetHeight(Random.Range(heightMin, heightMax));
                movement.SetRandomSpeed(randomSpeedMin, randomSpeedMax);
            }

            if(randomDistribution)
            {
                // Picks a random slot and removes it from the list, so no two clouds get the same
                // angle.
                int angleIndex = Random.Range(0, angles.Count);
                cloud.transform.eulerAngles = new Vector3(0, 0, angles[angleIndex]);
                angles.RemoveAt(angleIndex);
            }
            else
            {
                // Uses every other slot for even spacing. For 10 clouds the angles are 0, 36, 72
                // and so on up to 324.
                cloud.transform.eulerAngles = new Vector3(0, 0, angles[i*2]);
            }

        }
    }

    public System.Collections.Generic.List<float> GenerateAngleList(int amount)
    {
        var result = new System.Collections.Generic.List<float>();
        var partDegree = 360f/amount;
        for (int i = 0; i < amount; i++)
        {
            result.Add(i* partDegree);
        }
        return result;
    }
}
