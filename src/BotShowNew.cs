/*
 * Lays out one icon per bot as children of this object and hides icons by index.
 */
using UnityEngine;

public class BotShowNew : MonoBehaviour {
    GameManager gameManager;
    public GameObject botIcon;
    GameObject[] bots;
    float pos_x, pos_y;
    float d_x = 25, d_y = 20;
    int numOfColum = 4;

    void Start() {
        gameManager = FindObjectOfType<GameManager>();
    }

    // Update is called once per frame
    void Update() {

    }

    public void showBotsIcon(int numOfBot) {
        // Four icons per row, 25 apart horizontally, with rows 20 apart going down from the offset
        // (-50, 70); for example, i = 5 is column 1, row 1, at offset (-25, 50).
        pos_x = -50 + transform.position.x; pos_y = 70 + transform.position.y;
        bots = new GameObject[numOfBot];
        for (int i = 0; i < numOfBot; i++) {
            float dx = d_x * (i % numOfColum);
            float dy = d_y * (i / numOfColum);
            Vector2 delta = new Vector2(dx, dy);
            Vector2 obj_pos = new Vector2(pos_x + delta.x, pos_y - delta.y);
            bots[i] = Instantiate(botIcon, obj_pos, transform.rotation);
            bots[i].transform.SetParent(transform);
        }
    }

    /// <summary>
    /// Counts from the end: index 1 hides the last icon, so index must lie between 1 and the icon
    /// count.
    /// </summary>
    public void InvisibaleAIcon(int index) {
        bots[bots.Length - index].transform.localScale = Vector3.zero;
        Debug.Log("FUCKKKKKKKKK!!!");
    }
}
