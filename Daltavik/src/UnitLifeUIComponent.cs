/*
 * Keeps a life label above a unit. Start spawns a text prefab under WorldCanvas, Update moves the
 * label with the unit each frame and writes current life over max, and OnDestroy removes the label
 * along with the unit.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnitLifeUIComponent : MonoBehaviour
{

    public GameObject uiPrefab;
    private GameObject uiTextGameObject;
    UnitLifeComponent life;
    Text uiText;
    private GameObject worldCanvas;

    public float yOffset;

    private Transform thisTransform;

    // Use this for initialization
    void Start()
    {
        this.life = this.GetComponent<UnitLifeComponent>();
        this.worldCanvas = GameObject.Find("WorldCanvas");
        if (this.worldCanvas == null)
        {
            return;
        }
        uiTextGameObject = Instantiate(uiPrefab);
        uiText = uiTextGameObject.GetComponent<Text>();
        uiText.GetComponent<RectTransform>().SetParent(this.worldCanvas.transform);
        uiTextGameObject.GetComponent<RectTransform>().localScale = Vector3.one;

        this.thisTransform = this.transform;
    }

    void OnDestroy()
    {
        Destroy(uiTextGameObject);
    }

    // Update is called once per frame
    void Update()
    {
        if (this.worldCanvas == null)
        {
            return;
        }
        var pos = thisTransform.position;
        var newPos = new Vector3(pos.x, pos.y + yOffset, pos.z);
        uiTextGameObject.GetComponent<RectTransform>().localPosition = new Vector3(newPos.x / 0.025f, newPos.y / 0.025f, 0);
        // The casts truncate, and + binds tighter than ?:. Life 37.8 of 100 shows "37/100", life
        // -5 shows "0", and -0.5 truncates to 0 and shows "0/100".
        uiText.text = (int)this.life.GetLife() < 0 ? "0" : (int)this.life.GetLife() + "/" + (int)this.life.maxLife;
    }
}
