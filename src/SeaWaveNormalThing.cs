using UnityEngine;

/// <summary>
/// Scrolls two texture offsets on this object's material in fixed steps so the sea looks like it is
/// moving.
/// </summary>
public class SeaWaveNormalThing : MonoBehaviour//class for componets attached to render of sea objects to make them wave
{
	public Vector2 normalDelta;
	public string normalTextureName;
	public Vector2 albedoDelta;
	public string albedoTextureName;
    

    /// <summary>
    /// Steps happen at this interval rather than every frame, so speed is delta per interval; for
    /// example, a delta of 0.01 with an interval of 0.05 moves 0.2 UV per second.
    /// </summary>
    public float updateDelta;//time between updates in seconds both images will have the same speed
    


	Material mat;//material of this object

    float timer;//internal timer for changing the UVs
	
	void Awake()
	{
        // Starting at the full interval delays the first step by one interval.
        timer = updateDelta;

		// Reading .material gives this renderer its own material instance, so the offsets change
		// only this object.
		mat = gameObject.GetComponent<Renderer>().material;
	}

	// Update is called once per frame
	void Update () 
	{
        timer -= Time.deltaTime;

        if (timer <= 0.0f)
        {
            //get the old offsets
            Vector2 albedoOldOffset = mat.GetTextureOffset(albedoTextureName);
            Vector2 normalOldOffset = mat.GetTextureOffset(normalTextureName);


            //set the new offsets
            Vector2 albedoNewOffset = albedoOldOffset + albedoDelta;
            Vector2 normalNewOffset = normalOldOffset + normalDelta;


            //loop around / negatives
            if (albedoDelta.x < 0.0f && albedoNewOffset.x < 0.0f)
                albedoNewOffset.x += 1.0f;


            // A negative step wraps back into 0 to 1; for example, an offset of -0.02 becomes
            // 0.98, which looks the same on a repeating texture.
            if (albedoDelta.y < 0.0f && albedoNewOffset.y < 0.0f)
                albedoNewOffset.y += 1.0f;


            if (albedoDelta.x > 0.0f && albedoNewOffset.x > 1.0f)
                albedoNewOffset.x -= 1.0f;


            if (albedoDelta.y > 0.0f && albedoNewOffset.y > 1.0f)
                albedoNewOffset.y -= 1.0f;


            if (normalDelta.x < 0.0f && normalNewOffset.x < 0.0f)
                normalNewOffset.x += 1.0f;


            if (normalDelta.y < 0.0f && normalNewOffset.y < 0.0f)
                normalNewOffset.y += 1.0f;


            if (normalDelta.x > 0.0f && normalNewOffset.x > 1.0f)
                normalNewOffset.x -= 1.0f;


            if (normalDelta.y > 0.0f && normalNewOffset.y > 1.0f)
                normalNewOffset.y -= 1.0f;


            //set the offset to the new offsets
            mat.SetTextureOffset(albedoTextureName, albedoNewOffset);
            // Both texture names must exist on the material's shader for the offsets to have an
            // effect.
            mat.SetTextureOffset(normalTextureName, normalNewOffset);


            //reset timer
            timer = updateDelta;
        }
	}
}
