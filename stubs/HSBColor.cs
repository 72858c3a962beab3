// Stand-in for the HSBColor helper: a colour given as hue, saturation and brightness (each 0 to 1),
// converted to RGB.
using UnityEngine;

public struct HSBColor
{
    public float h, s, b, a;

    public HSBColor(float h, float s, float b)
    {
        this.h = h;
        this.s = s;
        this.b = b;
        a = 1f;
    }

    public Color ToColor()
    {
        float sector = (h - Mathf.FloorToInt(h)) * 6f;
        int i = Mathf.FloorToInt(sector) % 6;
        float f = sector - Mathf.FloorToInt(sector);
        float p = b * (1 - s), q = b * (1 - s * f), t = b * (1 - s * (1 - f));
        switch (i)
        {
            case 0: return new Color(b, t, p, a);
            case 1: return new Color(q, b, p, a);
            case 2: return new Color(p, b, t, a);
            case 3: return new Color(p, q, b, a);
            case 4: return new Color(t, p, b, a);
            default: return new Color(b, p, q, a);
        }
    }
}
