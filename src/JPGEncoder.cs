/*
 * Only stores the texture and quality value given to its constructor.
 */
using UnityEngine;
class JPGEncoder
{

    public JPGEncoder(Texture2D texture, int quality) {
        this.texture = texture;
        this.quality = quality;
    }

    private Texture2D texture;
    private int quality;
   
}
