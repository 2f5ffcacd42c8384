/*
 * Loads the enemy01 LWF animation on Start. setLoader registers loaders that read LWF data from
 * TextAsset resources and textures from Texture2D resources, returning null for a missing
 * resource.
 */
using UnityEngine;

public class TestLWF1 : LWFPlayer {

	// Use this for initialization
	void Start () {
		Load("enemy01.swf/enemy01", "enemy01.swf/", "");
    }

    void setLoader()
    {
        LWFObject.SetLoader (
            name => {
                var textAsset = Resources.Load(name) as TextAsset;
                if (textAsset == null) {
                    return null;
                }
                return textAsset.bytes;
            },
            name => {
                var texture = Resources.Load(name) as Texture2D;
                if(texture == null) {
                    return null;
                }
                return texture;
            }
        );
        }
}
