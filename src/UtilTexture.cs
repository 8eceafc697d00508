/*
 * Static texture helpers. They set alpha on the mesh or sprite renderers of an object and its
 * children, build a solid-colour texture, and clear or copy a texture. They also pick a
 * rounded-corner texture sized to the screen.
 */
using UnityEngine;

public class UtilTexture {
	public static void changeRenderAlpha(GameObject o, float alpha){
		MeshRenderer render = o.GetComponent<MeshRenderer>();
		// An object with its own MeshRenderer changes only that renderer; otherwise each child
		// renderer is changed through the recursive call. Using material gives each renderer its
		// own material instance.
		if(render != null){
			Color color = render.material.color;
			color.a = alpha;
			render.material.color = color;
		}
		else{
			MeshRenderer[] renders = o.GetComponentsInChildren<MeshRenderer>();
			foreach(MeshRenderer r in renders){
				changeRenderAlpha(r.gameObject, alpha);
			}
		}
	}
	

	public static void changeSpriteRenderAlpha(GameObject o, float alpha){
		SpriteRenderer render = o.GetComponent<SpriteRenderer>();
		if(render != null){
			Color color = render.material.color;
			color.a = alpha;
			render.material.color = color;
		}
		// Sprites on the object and on all descendants change; the loop skips the object itself
		// because it was handled above. Recursing into each descendant revisits deeper sprites
		// more than once.
		SpriteRenderer[] renders = o.GetComponentsInChildren<SpriteRenderer>();
		foreach(SpriteRenderer r in renders){
			if(r.gameObject == o)
				continue;
			changeSpriteRenderAlpha(r.gameObject, alpha);
		}
	}

	public static Texture2D makeTexture( Color color, int x, int y )
	{
		Texture2D pix = new Texture2D( x, y);
		
		for(int i = 0; i < x; i++)
			for(int j = 0; j < y; j++)
				pix.SetPixel( i, j, color );
		
		// Apply uploads the SetPixel changes; clearTexture does not call it, so its caller must.
		pix.Apply();
		
		pix.wrapMode = TextureWrapMode.Clamp;
		return pix;
	}

	public static Texture2D clearTexture(Texture2D texture) {
		for (int i = 0; i < texture.width; i++)
			for (int j = 0; j < texture.height; j++)
				texture.SetPixel(i, j, Color.clear);

		return texture;
	}


	public static Texture2D copyTexture(Texture2D texture) {
		Texture2D texturecopy = new Texture2D(texture.width, texture.height, texture.format, false); 
		texturecopy.SetPixels(texture.GetPixels()); 
		return texturecopy;
	}

	public static Texture2D getTextureCorners(int pixelCornerInIpad, bool top, bool basedOnWidth = true) {
		// Scales an iPad-sized pixel count to this screen, rounds to a multiple of 8 and clamps to
		// 4..64. For example, 24 on a 2048-wide screen gives 48 and loads RoundedCorners/Top/48.
		float pixels = pixelCornerInIpad * (basedOnWidth ? (Screen.width / 1024f) : (Screen.height / 768f));
		int size = Mathf.RoundToInt(pixels/8f) * 8;
		if (size < 4)
			size = 4;
		else if (size > 64)
			size = 64;
		return Resources.Load<Texture2D>("RoundedCorners/" + (top ? "Top" : "Down") + "/" + size);
	}

}
