/*
 * Plays a looping flipbook on the object's material by showing one horizontal slice of a 12-cell
 * texture strip at a time, stepping every 0.2 s of fixed time.
 */
using UnityEngine;

public class AccessoryController : MonoBehaviour
{
    private int m_totalFrames = 12;
    private int m_frameNum;
    private float  timeSpeed = 0.2f;
    
    public ScoreKeeper.ScoreType accessoryType;
        
    private Material m_material;
    
    private float elapsedTime = 0.0f;

    private void Start()
    {
        m_material = gameObject.renderer.material;
        m_material.SetTextureScale("_MainTex", new Vector2(1.0f / m_totalFrames, 1.0f));
        m_material.SetTextureOffset("_MainTex", Vector2.zero);
        m_frameNum = 0;
    }
    
    void FixedUpdate()
    {
        elapsedTime += Time.fixedDeltaTime;
        if (elapsedTime > timeSpeed)
        {
            elapsedTime = 0.0f;

            elapsedTime += Time.fixedDeltaTime;
                    
            if (m_totalFrames > 1)
            {
                m_frameNum++;
                // m_frameNum is raised before use, so offsets run 0/12 to 11/12; after cell 11 is
                // shown it wraps to 0, so one cycle takes 12 ticks.
                m_material.SetTextureOffset("_MainTex", new Vector2((m_frameNum-1) * (1.0f / m_totalFrames), 0.0f)); 
                if (m_frameNum > m_totalFrames - 1)
                {
                    m_frameNum = 0;
                }
            }
        }
    }
}
