/*
 * Acts as a trigger at the edge of play: objects that leave it are recycled instead of destroyed.
 * Floor tiles and three background layers are moved forward relative to their reference
 * transforms, and items and enemies mark their parent FlooreFactory as changed. Each tag has its
 * own offsets and fixed y and z.
 */
using UnityEngine;



public class Destroyer : MonoBehaviour {

	public Transform TagFloor;
	public Transform Bg2Tag;
	public Transform bg1Tag;
	public Transform bgTag;
	public Transform tagItem;

	void Start(){

	}
	void Update () {

	}
	void OnTriggerExit(Collider col)
    {
		if(col.gameObject.tag == "tagItem" || col.gameObject.tag == "tagEnemy")
		{
			// Only objects with a parent are flagged, and that parent must carry a FlooreFactory.
			if(col.gameObject.transform.parent != null)
				col.gameObject.transform.parent.transform.GetComponent<FlooreFactory>().hasChange = true;
		}
        if (col.gameObject.tag == "tagFloor")
        {
			// The tile is placed 3.5 units past TagFloor, the tile's width in this layout.
			col.gameObject.transform.position = new Vector3(TagFloor.transform.position.x + 3.5f , -0.2652323f , 0);
        }
		if (col.gameObject.tag == "tagBG")
		{
			col.gameObject.transform.position = new Vector3(bgTag.transform.position.x , 0 , 25);
		}
		if (col.gameObject.tag == "tagBG1")
		{
			col.gameObject.transform.position = new Vector3(bg1Tag.transform.position.x + 10 , 0.5322464f , 20);
		}
		if (col.gameObject.tag == "tagBG2")
		{
			col.gameObject.transform.position = new Vector3(Bg2Tag.position.x - 3, -3.535167f , 3);
		}
    }



}
