// Stand-in for UnityEngine.Material, Shader, Renderer, MeshRenderer, MeshFilter and Mesh (Unity's
// renderer is not here): they keep the state the game sets (textures by property name, colour,
// render queue, sorting) so it reads back what it set. A mesh the game did not build is empty
// (zero bounds), as the mesh files are not here.
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public partial class Material : Object
	{
		Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			shader = source.shader;
			renderQueue = source.renderQueue;
			color = source.color;
			m_Textures = new Dictionary<string, Texture>(source.m_Textures);
			name = source.name;
		}

		public Shader shader { get; set; }
		public int renderQueue { get; set; } = 3000;
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Color color { get; set; } = Color.white;

		public void SetTexture(string name, Texture value) { m_Textures[name] = value; }
		public Texture GetTexture(string name) { Texture t; return m_Textures.TryGetValue(name, out t) ? t : null; }

		protected override Object CloneAsset() { Material m = new Material(this); m.name = name + "(Clone)"; return m; }
	}

	public partial class Renderer : Component
	{
		Material m_SharedMaterial;
		Material m_Instance;

		public bool enabled { get; set; } = true;
		public string sortingLayerName { get; set; } = "Default";
		public int sortingOrder { get; set; }

		// a renderer of the missing scene file had its material there
		public Material sharedMaterial { get { if (m_SharedMaterial == null && gameObject.m_IsPlaceholder) m_SharedMaterial = new Material((Shader)null); return m_SharedMaterial; } set { m_SharedMaterial = value; m_Instance = null; } }

		// As Unity: reading material gives this renderer its own copy of the shared one.
		public Material material
		{
			get
			{
				if (m_Instance == null)
				{
					m_Instance = m_SharedMaterial == null ? new Material((Shader)null) : new Material(m_SharedMaterial);
					m_SharedMaterial = m_Instance;
				}
				return m_Instance;
			}
			set { m_SharedMaterial = value; m_Instance = value; }
		}

		// No mesh is drawn here: the box has no size, at the object's position.
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public partial class MeshRenderer : Renderer
	{
	}

	public partial class MeshFilter : Component
	{
		Mesh m_Mesh;

		public Mesh mesh { get { return m_Mesh ?? (m_Mesh = new Mesh()); } set { m_Mesh = value; } }
	}

	public partial class Mesh : Object
	{
		public Bounds bounds { get; set; }
	}
}
