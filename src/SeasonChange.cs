/*
 * Drives season transitions for the ground, garden, parallax background and sky. ChangeSeason acts
 * only when the target differs from the current season: it adds a seasonal planter, changes the
 * ground, loads from and to textures into each parallax layer and starts a blend. FixedUpdate then
 * raises the shared blend value each step until it reaches 1, fading the layers and the camera sky
 * colour together.
 */
using UnityEngine;

public class SeasonChange : MonoBehaviour {
	// Local reference to the Current Season
	private Season currentSeason = Season.winter;
	
	// Local Reference to Ground and Garden
	public GroundLayer m_ground;
	public GardenController m_gardenController;

    public GameObject[] parallaxLayers;
    /// <summary>
    /// Parallel to parallaxLayers, as is texScales; the descriptor completes each texture path,
    /// such as Backgrounds/springparallax plus the descriptor.
    /// </summary>
    public string[] parallaxLayerDescriptors;
	
    private float lerp = 0.0f;
    public float[] texScales;
    /// <summary>
    /// Indexed by the Season value, none 0 to autumn 4, so five colours are needed.
    /// </summary>
    public Color[] seasonSkyColors;
    private Color color1;
    private Color color2;
    private bool lerpingOn = false;
    void Start()
    {
        // currentSeason starts as winter, so this first request to spring always runs.
        ChangeSeason(Season.winter, Season.spring);
    }
    public void ChangeSeason(Season fromSeason, Season toSeason) {
        if (currentSeason != toSeason)
        {
            if (toSeason != Season.none)
            {
                m_gardenController.AddSeasonalPlanter(toSeason);
            }

            m_ground.ChangeSeason(fromSeason, toSeason);

            // set background color

            Camera.main.backgroundColor = seasonSkyColors[System.Convert.ToInt32(fromSeason)];

            for (int i = 0; i < parallaxLayers.Length; i++ )
            {
                string nameFrom = "Backgrounds/" + fromSeason.ToString() + "parallax" + parallaxLayerDescriptors[i];
                string nameTo = "Backgrounds/" + toSeason.ToString() + "parallax" + parallaxLayerDescriptors[i];
                parallaxLayers[i].renderer.material.SetTexture("_TexMat1", Resources.Load(nameFrom) as Texture2D);
                // lerp is not reset here, so a change made mid-blend continues from the current
                // blend value.
                parallaxLayers[i].renderer.material.SetFloat("_Blend", lerp);
                parallaxLayers[i].renderer.material.SetTexture("_TexMat2", Resources.Load(nameTo) as Texture2D);
                parallaxLayers[i].renderer.material.SetTextureScale("_TexMat1", new Vector2(texScales[i], .99f));
                parallaxLayers[i].renderer.material.SetTextureScale("_TexMat2", new Vector2(texScales[i], .99f));
            }

            color1 = seasonSkyColors[System.Convert.ToInt32(fromSeason)];
            color2 = seasonSkyColors[System.Convert.ToInt32(toSeason)];
            lerpingOn = true;
            currentSeason = toSeason;
		}
	}

    void FixedUpdate()
    {
        if(lerpingOn)
        {
            // 0.0025 per step takes 400 fixed steps to reach 1, about 8 seconds at a 0.02 s step.
            lerp += 0.0025f;
            foreach(GameObject layer in parallaxLayers)
            {
                layer.renderer.material.SetFloat("_Blend", lerp);
            }
            Camera.main.backgroundColor = Color.Lerp(color1,color2,lerp);
        }
        // Resetting to 0 readies the next transition and stops the blend.
        if(lerp >= 1)
        {
            lerp = 0;
            lerpingOn = false;
        }
    }
}
