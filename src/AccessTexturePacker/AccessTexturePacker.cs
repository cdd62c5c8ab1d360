/*
 * Packs many source textures into as few fixed-size atlas textures as it can, and returns for each
 * source texture the atlas it landed in plus its rectangle in normalized 0..1 coordinates. Each
 * pass fills a fresh packing tree in input order until a texture no longer fits, copies the placed
 * pixels into a new ARGB32 texture, and starts the next pass at the texture that failed.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using AccessPack;

namespace AccessTexturePacker {
	public class TextureRegion {
		public Texture2D texture;
		public Rect rect;
		
		public TextureRegion() {}
		
		public TextureRegion(Texture2D _texture, Rect _rect) {
			texture = _texture;
			rect = _rect;
		}
		
		public void Set(Texture2D _texture, Rect _rect) {
			texture = _texture;
			rect = _rect;
		}
	}
	
	public static class TexturePacker {
		public static TextureRegion[] Pack(Texture2D[] textures, int textureWidth, int textureHeight,
		out List<Texture2D> atlasTextures) {
			TextureRegion[] textureRegions = new TextureRegion[textures.Length];
			atlasTextures = new List<Texture2D>();
			
			int counter = 0;
			while(true) {
				AccessPack.PackNode rootNode = new AccessPack.PackNode(new AccessPack.Rectangle(0, 0, textureWidth, textureHeight));
				int start = counter;

				for (; counter < textures.Length; counter++) {
					Texture2D curTexture = textures[counter];
					AccessPack.PackData packData = new AccessPack.PackData(new Size(curTexture.width, curTexture.height),
						counter);
					if (rootNode.Insert(packData) == null) {
						// A texture that fails to fit in an empty tree can never fit, so it is
						// logged and skipped, and its region stays null.
						if (counter == start) {
							Debug.LogError("Texture '" + curTexture.name + "' does not fit in a " + textureWidth + "x" + textureHeight + " atlas");
							start++;
							continue;
						}
						break;
					}
				}
				// Stops when a pass placed nothing and at least one atlas already exists, for
				// example when only oversize textures were left.
				if (counter == start && atlasTextures.Count > 0) {
					break;
				}
				
				Texture2D atlas = new Texture2D(textureWidth, textureHeight, TextureFormat.ARGB32, false);
				Color32[] atlasColors = new Color32[textureWidth * textureHeight];
				
				AccessPack.PackTraverse t = new AccessPack.PackTraverse(rootNode);			
				AccessPack.PackNode node;
				while ((node = t.Traverse()) != null) {
					AccessPack.Rectangle rect = node.GetRect();
					Texture2D texture = textures[node.GetEnt()];
					Color32[] colors = texture.GetPixels32();
					
					int j = 0;
					// Starts at the pixel index of the rectangle's bottom-left corner; GetPixels32
					// rows run bottom to top, so after each row of rect.Width pixels i moves up
					// one atlas row. Example: in a 512-wide atlas, a rect at (10,20) with width 4
					// starts at 20*512+10 = 10250, and its fifth pixel lands at 10762.
					int i = rect.Y * textureWidth + rect.X;
					for (int counter2 = 0; counter2 < colors.Length; counter2++) {
						if (j == rect.Width) {
							j = 0;
							i += textureWidth;
						}
	
						atlasColors[i + j] = colors[counter2];
						
						j++;
					}
					
					TextureRegion region = new TextureRegion(atlas, new Rect((float)rect.X / textureWidth,
						(float)rect.Y / textureHeight,
						(float)rect.Width / textureWidth,
						(float)rect.Height / textureHeight));

					textureRegions[node.GetEnt()] = region;
				}
				
				atlas.SetPixels32(atlasColors);
				atlas.Apply();
				atlasTextures.Add(atlas);
				
				if (counter == textures.Length) {
					break;          
				}
			}
			
			return textureRegions;
		}
	}
}
