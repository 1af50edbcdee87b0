/*
 * Keeps one child sprite renderer under this object, showing a chosen or random sprite from
 * validSprites, both in the editor and at run time. Update compares the wanted sprite with the one
 * on the renderer and, on a change, applies it, lifts it by half its height and sets its sorting
 * order. In play mode the renderer comes from a pooled MeatTablePiece and gets a polygon collider
 * whose points come from the parent sprite collection; in edit mode a plain child object is
 * created.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MeatTablePiecePositioner : MonoBehaviour
{
	/// <summary>
	/// Re-acquires the renderer if it is no longer a child, then passes every other child to
	/// MeatTableObjectPool.Destroy.
	/// </summary>
	public void PrepareForNewSprite()
	{
		// if sprite renderer deleted, need to check and recreate
		if (!CheckSpriteRenderer())
		{
			spriteRenderer = null;
			sprite = null;
			SetSpriteRenderer();
		}

		int childCount = transform.childCount;
		for (int i=childCount-1; i>=0; i--)
		{
			if (transform.GetChild(i).gameObject != spriteRenderer.gameObject)
			{
				MeatTableObjectPool.Destroy(transform.GetChild(i).gameObject);
			}
		}
	}

	// randomise sprite
	public void SetRandomValidSprite()
	{
		if (validSprites != null && validSprites.Length > 0)
		{
			Sprite newSprite = validSprites[Random.Range(0, validSprites.Length)];
			SetSprite(newSprite);
			// Applies the new sprite immediately instead of waiting for the next frame's Update.
			Update();
		}
	}

	public void SetSprite(Sprite sprite)
	{
		this.sprite = sprite;
	}

	public bool ContainsSprite(Sprite sprite)
	{
		for (int i=0; i<validSprites.Length; i++)
		{
			if (validSprites[i] == sprite)
			{
				return true;
			}
		}

		return false;
	}

	public MeatTableSpriteCollection Collection
	{
		get
		{
			if (collection == null)
			{
				// get collection
				collection = GetComponentInParent <MeatTableSpriteCollection>();
			}

			return collection;
		}
	}

	private void Awake()
	{
		SetSpriteRenderer();

		// Clearing the renderer's sprite guarantees Update sees a difference and applies the
		// random pick, collider included.
		if (Application.isPlaying)
		{
			spriteRenderer.sprite = null;

			SetRandomValidSprite();
		}
		else
		{
			if (validSprites.Length > 0)
			{
				sprite = validSprites[0];
			}
		}
	}

	private void Update()
	{
		SetSpriteRenderer();

		if (sprite != spriteRenderer.sprite)
		{	
			UpdateSprite();
		}		
	}

	private void UpdateSprite()
	{
		spriteRenderer.sprite = sprite;

		// Half the bounds height; e.g. a sprite 2 units tall is placed 1 unit up, so a
		// centre-pivoted sprite rests on this object's origin.
		float yOffset = spriteRenderer.bounds.extents.y;
		spriteRenderer.transform.parent = transform;
		spriteRenderer.transform.localPosition = new Vector3(0, yOffset, 0);

		spriteRenderer.sortingOrder = sortingOrder;

		if (Application.isPlaying)
		{
			CreateRuntimeSpriteInfo();
		}
	}

	private void SetSpriteRenderer()
	{
		if (spriteRenderer == null)
		{
			// An existing child renderer is reused before a pooled or new one is made.
			spriteRenderer = GetComponentInChildren<SpriteRenderer>();
			if (spriteRenderer == null)
			{
				GameObject go = null;
				if (Application.isPlaying)
				{
					MeatTablePiece piece = MeatTableObjectPool.GetPiece();
					piece.Positioner = this;

					go = piece.gameObject;

					spriteRenderer = go.GetComponent <SpriteRenderer>();

					NGUITools.SetActive(go, true);
				}
				else
				{
					go = new GameObject("sprite");
					spriteRenderer = go.AddComponent<SpriteRenderer>();
				}

				go.transform.parent = transform;
			}
		}
	}

	private bool CheckSpriteRenderer()
	{
		int childCount = transform.childCount;
		for (int i=0; i<childCount; i++)
		{
			if (transform.GetChild(i).gameObject == spriteRenderer.gameObject)
			{
				return true;
			}
		}

		return false;
	}

	private void CreateRuntimeSpriteInfo()
	{
		// Collider points are looked up in the collection by the sprite's name.
		if (spriteRenderer.sprite != null)
		{
			// ensure has piece
			Toolbox.GetOrAddComponent <MeatTablePiece> (spriteRenderer.gameObject);

			// ensure has polygon collider
			PolygonCollider2D polygonCollider2D = Toolbox.GetOrAddComponent <PolygonCollider2D> (spriteRenderer.gameObject);

			// get data from collection
			SpritePolygonData polyData = Collection.GetPolygonData(spriteRenderer.sprite.name);

			// set points
			polygonCollider2D.points = polyData.points;
		}
	}

	public int sortingOrder;
	public Sprite[] validSprites;
	
	private SpriteRenderer spriteRenderer;	
	private Sprite sprite;

	private MeatTableSpriteCollection collection;
}
