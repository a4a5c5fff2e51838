/*
 * Outlines a UI graphic by placing eight offset, recolored copies of its vertices beneath the
 * originals, four diagonal and four along the axes. Each property change marks the vertices dirty
 * for a rebuild.
 */
using UnityEngine;

namespace UnityEngine.UI.Extensions
{
	[AddComponentMenu("UI/Effects/Extensions/Nicer Outline")]

	public class NicerOutline : BaseVertexEffect {
		[SerializeField] private Color m_EffectColor = new Color(0f,0f,0f,0.5f);		
		[SerializeField] private Vector2 m_EffectDistance = new Vector2 (1f,-1f);
		[SerializeField] private bool m_UseGraphicAlpha = true;

		public Color effectColor {
			get { return m_EffectColor ; }
			set { m_EffectColor = value; if (graphic != null) graphic.SetVerticesDirty (); }
		}
		
		public Vector2 effectDistance {
			get { return m_EffectDistance ; }
			set {
				// Each axis is clamped to -600..600, e.g. (700, -5) becomes (600, -5); an
				// unchanged value returns without dirtying.
				if (value.x > 600) {
					value.x = 600;
				}
				if (value.x < -600) {
					value.x = -600;
				}
				if (value.y > 600) {
					value.y = 600;
				}
				if (value.y < -600) {
					value.y = -600;
				}
				
				if (m_EffectDistance == value) {
					return;
				}
				
				m_EffectDistance = value; 
				
				if (graphic != null) {
					graphic.SetVerticesDirty();
				}
			}
		}
		
		public bool useGraphicAlpha {
			get { return m_UseGraphicAlpha; }
			set { m_UseGraphicAlpha = value; 
				if (graphic != null)
					graphic.SetVerticesDirty (); }
		}

		/// <summary>
		/// Appends an unchanged copy of each vertex in start..end, then overwrites that slot with
		/// the shadow, so the originals sit at the end for the next pass.
		/// </summary>
		protected void ApplyShadow (System.Collections.Generic.List<UIVertex> verts, Color32 color, int start, int end, float x, float y){

			int neededCpacity = verts.Count  * 2;
			if (verts.Capacity < neededCpacity)
				verts.Capacity = neededCpacity;
			
			for (int i = start; i < end; ++i) {

					UIVertex vt = verts[i];

					verts.Add(vt);
					
					Vector3 v = vt.position;
					v.x += x;
					v.y += y;
					vt.position = v;

					var newColor = color;
					if( m_UseGraphicAlpha )
						newColor.a = (byte)((newColor.a * verts[i].color.a) / 255);
				
					vt.color = newColor;
					verts[i] = vt;

			}
			
		}
		
		public override void ModifyVertices (System.Collections.Generic.List<UIVertex> verts) {
			if (!IsActive ())
				return;

			var text = GetComponent<Text>();

			var normScale = 1f;
			if (text)
			{
				//Effect value can be within 0 to 1 if text resize is enabled
				if (text.resizeTextForBestFit)
					normScale = (float)text.cachedTextGenerator.fontSizeUsedForBestFit/(text.resizeTextMaxSize-1); 
			}

			// Best fit scales the offset, e.g. size 20 used with max 41 gives 0.5, so (1, -1)
			// becomes (0.5, -0.5).
			var x = effectDistance.x * normScale;
			var y = effectDistance.y * normScale;

			var start = 0;
			var end = verts.Count;
			// N vertices grow to 9N, a quad to 36, with the shadows first and the originals last,
			// drawn on top.
			ApplyShadow(verts, effectColor, start, verts.Count, x, y);
			
			start = end;
			end = verts.Count;
			ApplyShadow(verts, effectColor, start, verts.Count, x, -y);
			
			start = end;
			end = verts.Count;
			ApplyShadow(verts, effectColor, start, verts.Count, -x, y);
			
			start = end;
			end = verts.Count;
			ApplyShadow(verts, effectColor, start, verts.Count, -x, -y);

			start = end;
			end = verts.Count;
			ApplyShadow(verts, effectColor, start, verts.Count, x, 0);
			
			start = end;
			end = verts.Count;
			ApplyShadow(verts, effectColor, start, verts.Count, -x, 0);
			
			start = end;
			end = verts.Count;
			ApplyShadow(verts, effectColor, start, verts.Count, 0, y);
			
			start = end;
			end = verts.Count;
			ApplyShadow(verts, effectColor, start, verts.Count, 0, -y);

		}

		protected override void OnValidate()
		{
			// Passing the serialized value through the setter clamps values edited in the
			// Inspector.
			effectDistance = m_EffectDistance;
			base.OnValidate();
		}

	}
}
