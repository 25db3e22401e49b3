/*
 * Builds a ring of wall pieces around a point by instantiating prefabs at fixed offsets measured
 * in map.titleWidth. Start caches the scene's MapGame and then lays a brick wall around this
 * object's own position; makeRockwall lays a rock version the same way but is not called here.
 * Every piece is reparented under this object, so DestroyWall removes the whole wall at once. map
 * is only set in Start, so either builder needs Start to have run first, or reading map.titleWidth
 * throws on a null reference.
 */
using UnityEngine;

public class MainHouseWall : MonoBehaviour
{

	/// <summary>
	/// Prefab for the 16 single bricks of the two side walls; brickHouse is placed 8 times, four
	/// above and four below the centre.
	/// </summary>
	public GameObject brick;
	public GameObject brickHouse;
	public GameObject rock;
	public GameObject rockHouse;
    private MapGame map;

	// Use this for initialization
	void Start () {
        // FindObjectOfType gives the first active MapGame found; with none in the scene map stays
        // null and the next line throws.
        map = GameObject.FindObjectOfType<MapGame>();
        // The Vector3 position converts to Vector2 by dropping z, so the wall is built at z = 0
        // around this object.
        makeBrickWall(this.transform.position);
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Every offset is a multiple of map.titleWidth added to centrePoint. With the default 0.24 the
	/// side columns sit at x = ±0.36 (1.5 tiles) and ±0.48 (2 tiles), 0.12 or half a tile apart,
	/// each with bricks at y = -0.36, -0.12, 0.12 and 0.36, so each side is two columns of four.
	/// </summary>
	public void makeBrickWall(Vector2 centrePoint) {
		// Left inner column at -1.5 tiles; brick8 further down fills its bottom row.
		GameObject brick1 = Instantiate (brick, new Vector2 (centrePoint.x - map.titleWidth * 1.5f, centrePoint.y - map.titleWidth * 0.5f), this.transform.rotation);
		GameObject brick2 = Instantiate (brick, new Vector2 (centrePoint.x - map.titleWidth * 1.5f, centrePoint.y + map.titleWidth * 0.5f), this.transform.rotation);
		GameObject brick3 = Instantiate (brick, new Vector2 (centrePoint.x - map.titleWidth * 1.5f, centrePoint.y + map.titleWidth * 1.5f), this.transform.rotation);

        // Left outer column at -2 tiles; brick11 fills its bottom row.
        GameObject brick1_ = Instantiate(brick, new Vector2(centrePoint.x - map.titleWidth * 2, centrePoint.y - map.titleWidth * 0.5f), this.transform.rotation);
        GameObject brick2_ = Instantiate(brick, new Vector2(centrePoint.x - map.titleWidth * 2, centrePoint.y + map.titleWidth * 0.5f), this.transform.rotation);
        GameObject brick3_ = Instantiate(brick, new Vector2(centrePoint.x - map.titleWidth * 2, centrePoint.y + map.titleWidth * 1.5f), this.transform.rotation);


        // Top cap: a 2×2 block at x = ±0.625 tiles and y = 1.25 and 1.75 tiles, that is ±0.15 and
        // 0.30 or 0.42 with the default width, between the two side walls.
        GameObject brickHouse1 = Instantiate (brickHouse, new Vector2 (centrePoint.x - map.titleWidth * 0.625f, centrePoint.y + map.titleWidth * 1.25f), this.transform.rotation);
		GameObject brickHouse2 = Instantiate (brickHouse, new Vector2 (centrePoint.x + map.titleWidth * 0.625f, centrePoint.y + map.titleWidth * 1.25f), this.transform.rotation);
		GameObject brickHouse3 = Instantiate (brickHouse, new Vector2 (centrePoint.x - map.titleWidth * 0.625f, centrePoint.y + map.titleWidth * 1.75f), this.transform.rotation);
		GameObject brickHouse4 = Instantiate (brickHouse, new Vector2 (centrePoint.x + map.titleWidth * 0.625f, centrePoint.y + map.titleWidth * 1.75f), this.transform.rotation);


		// The right side mirrors the left: inner column at +1.5 tiles (brick5, 6, 7, 12) and outer
		// column at +2 tiles (brick4, 9, 10, 13).
		GameObject brick4 = Instantiate (brick, new Vector2 (centrePoint.x + map.titleWidth * 2, centrePoint.y + map.titleWidth * 1.5f), this.transform.rotation);
		GameObject brick5 = Instantiate (brick, new Vector2 (centrePoint.x + map.titleWidth * 1.5f, centrePoint.y + map.titleWidth * 1.5f), this.transform.rotation);
		GameObject brick6 = Instantiate (brick, new Vector2 (centrePoint.x + map.titleWidth * 1.5f, centrePoint.y + map.titleWidth * 0.5f), this.transform.rotation);
		GameObject brick7 = Instantiate (brick, new Vector2 (centrePoint.x + map.titleWidth * 1.5f, centrePoint.y - map.titleWidth * 0.5f), this.transform.rotation);
		GameObject brick8 = Instantiate (brick, new Vector2 (centrePoint.x - map.titleWidth * 1.5f, centrePoint.y - map.titleWidth * 1.5f), this.transform.rotation);
        GameObject brick9 = Instantiate(brick, new Vector2(centrePoint.x + map.titleWidth * 2, centrePoint.y + map.titleWidth * 0.5f), this.transform.rotation);
        GameObject brick10 = Instantiate(brick, new Vector2(centrePoint.x + map.titleWidth * 2, centrePoint.y - map.titleWidth * 0.5f), this.transform.rotation);


        GameObject brick11 = Instantiate (brick, new Vector2 (centrePoint.x - map.titleWidth * 2, centrePoint.y - map.titleWidth * 1.5f), this.transform.rotation);

		// Bottom cap mirrors the top one at y = -1.25 and -1.75 tiles.
		GameObject brickHouse5 = Instantiate (brickHouse, new Vector2 (centrePoint.x - map.titleWidth * 0.625f, centrePoint.y - map.titleWidth * 1.25f), this.transform.rotation);
		GameObject brickHouse6 = Instantiate (brickHouse, new Vector2 (centrePoint.x + map.titleWidth * 0.625f, centrePoint.y - map.titleWidth * 1.25f), this.transform.rotation);
		GameObject brickHouse7 = Instantiate (brickHouse, new Vector2 (centrePoint.x - map.titleWidth * 0.625f, centrePoint.y - map.titleWidth * 1.75f), this.transform.rotation);
		GameObject brickHouse8 = Instantiate (brickHouse, new Vector2 (centrePoint.x + map.titleWidth * 0.625f, centrePoint.y - map.titleWidth * 1.75f), this.transform.rotation);

		GameObject brick12 = Instantiate (brick, new Vector2 (centrePoint.x + map.titleWidth * 1.5f, centrePoint.y - map.titleWidth * 1.5f), this.transform.rotation);
		GameObject brick13 = Instantiate (brick, new Vector2 (centrePoint.x + map.titleWidth * 2, centrePoint.y - map.titleWidth * 1.5f), this.transform.rotation);

		// SetParent keeps each piece's world position by default, so only ownership changes; all
		// 24 pieces made above are parented, so destroying this object takes them with it.
		brick1.transform.SetParent (this.transform);
		brick2.transform.SetParent (this.transform);
		brick3.transform.SetParent (this.transform);
		brickHouse1.transform.SetParent (this.transform);
		brickHouse2.transform.SetParent (this.transform);
		brick5.transform.SetParent (this.transform);
		brick6.transform.SetParent (this.transform);
		brick7.transform.SetParent (this.transform);
		brick8.transform.SetParent (this.transform);
		brickHouse5.transform.SetParent (this.transform);
		brickHouse6.transform.SetParent (this.transform);
		brick12.transform.SetParent (this.transform);
		brickHouse4.transform.SetParent (this.transform);
		brickHouse3.transform.SetParent (this.transform);
		brickHouse7.transform.SetParent (this.transform);
		brickHouse8.transform.SetParent (this.transform);
		brick1_.transform.SetParent (this.transform);
		brick2_.transform.SetParent (this.transform);
		brick3_.transform.SetParent (this.transform);
		brick9.transform.SetParent (this.transform);
		brick4.transform.SetParent (this.transform);
		brick10.transform.SetParent (this.transform);
		brick11.transform.SetParent (this.transform);
		brick13.transform.SetParent (this.transform);
	}

	/// <summary>
	/// Rock version: one column per side at ±1.75 tiles, between the brick wall's two columns, with
	/// rocks at y = -1.5, -0.5, 0.5 and 1.5 tiles, plus two rockHouse pieces on each of y = +1.5
	/// and -1.5 tiles, 12 pieces in all. Called after Start's brick wall, both sets end up under
	/// this object.
	/// </summary>
	public void makeRockwall(Vector2 centrePoint){
		GameObject rock1 = Instantiate (rock, new Vector2 (centrePoint.x - map.titleWidth * 1.75f, centrePoint.y - map.titleWidth * 0.5f), this.gameObject.transform.rotation);
		GameObject rock2 = Instantiate (rock, new Vector2 (centrePoint.x - map.titleWidth * 1.75f, centrePoint.y + map.titleWidth * 0.5f), this.gameObject.transform.rotation);
		GameObject rock3 = Instantiate (rock, new Vector2 (centrePoint.x - map.titleWidth * 1.75f, centrePoint.y + map.titleWidth * 1.5f), this.gameObject.transform.rotation);

		GameObject rockHouse1 = Instantiate (rockHouse, new Vector2 (centrePoint.x - map.titleWidth * 0.625f, centrePoint.y + map.titleWidth * 1.5f), this.gameObject.transform.rotation);
		GameObject rockHouse2 = Instantiate (rockHouse, new Vector2 (centrePoint.x + map.titleWidth * 0.625f, centrePoint.y + map.titleWidth * 1.5f), this.gameObject.transform.rotation);


		GameObject rock5 = Instantiate (rock, new Vector2 (centrePoint.x + map.titleWidth * 1.75f, centrePoint.y + map.titleWidth * 1.5f), this.gameObject.transform.rotation);
		GameObject rock6 = Instantiate (rock, new Vector2 (centrePoint.x + map.titleWidth * 1.75f, centrePoint.y + map.titleWidth * 0.5f), this.gameObject.transform.rotation);
		GameObject rock7 = Instantiate (rock, new Vector2 (centrePoint.x + map.titleWidth * 1.75f, centrePoint.y - map.titleWidth * 0.5f), this.gameObject.transform.rotation);
		GameObject rock8 = Instantiate (rock, new Vector2 (centrePoint.x - map.titleWidth * 1.75f, centrePoint.y - map.titleWidth * 1.5f), this.transform.rotation);


		GameObject rockHouse5 = Instantiate (rockHouse, new Vector2 (centrePoint.x - map.titleWidth * 0.625f, centrePoint.y - map.titleWidth * 1.5f), this.transform.rotation);
		GameObject rockHouse6 = Instantiate (rockHouse, new Vector2 (centrePoint.x + map.titleWidth * 0.625f, centrePoint.y - map.titleWidth * 1.5f), this.transform.rotation);

		GameObject rock12 = Instantiate (rock, new Vector2 (centrePoint.x + map.titleWidth * 1.75f, centrePoint.y - map.titleWidth * 1.5f), this.transform.rotation);

		// All 12 pieces are parented so DestroyWall removes them too.
		rock1.transform.SetParent (this.transform);
		rock2.transform.SetParent (this.transform);
		rock3.transform.SetParent (this.transform);
		rockHouse1.transform.SetParent (this.transform);
		rockHouse2.transform.SetParent (this.transform);
		rock5.transform.SetParent (this.transform);
		rock6.transform.SetParent (this.transform);
		rock7.transform.SetParent (this.transform);
		rock8.transform.SetParent (this.transform);
		rockHouse5.transform.SetParent (this.transform);
		rockHouse6.transform.SetParent (this.transform);
		rock12.transform.SetParent (this.transform);
	}

	public void DestroyWall(){
		// DestroyImmediate removes the object and its children during this call rather than at the
		// end of the frame, so code running right after already finds the wall gone.
		DestroyImmediate(this.gameObject);
	}
}
