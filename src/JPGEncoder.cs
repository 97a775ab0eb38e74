using UnityEngine;
/// <summary>
/// Holds a texture and a quality value and does no encoding itself.
/// </summary>
class JPGEncoder
{

    public JPGEncoder(Texture2D t, int quality) {
        this.t = t;
        this.v = quality;
    }

    private Texture2D t;
    private int v;
   
}
