/*
 * Shows a unit card's details in an overlay. Show casts its argument to CardDetailData and strips
 * the gameplay components from the supplied instance. It then places that instance on screen as a
 * display model and fills Text children of cardInfoFrame from the components of the unit prefab.
 * The instance is stored in cardView, and Hide destroys it, so this controller owns that object
 * once Show has run.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class CardDetailController : MonoBehaviour, IOverlayUIContorller
{
    public class CardDetailData
    {
        public int level;
        public int rarity;
        public GameObject unit;
        public GameObject instance;
    }

    private GameObject cardView;
    public GameObject cardInfoFrame;

    public void Show(System.Object data)
    {
        // A direct cast, so an argument of another type throws InvalidCastException; a null
        // argument fails on the next line.
        var arg = (CardDetailData)data;

        DoUnitInstanceSettings(arg.instance);
        UpdateView(arg);
    }

    public void Hide()
    {
        if (cardView != null)
        {
            Destroy(cardView);
        }
    }

    private void UpdateView(CardDetailData data)
    {
        var unit = data.unit;

        //name and comment
        var unitCard = data.unit.GetComponent<UnitCardComponent>();

        SetCardInfoText("Name", unitCard.unitName, false);
        SetCardInfoText("Comment", unitCard.comment, false);
        SetCardInfoText("Level", "Lv." + data.level, false);
        // Cost keeps the default parse=true, so a zero cost is drawn as a tinted 0; name, comment
        // and level pass false because they are not plain integers.
        SetCardInfoText("Cost", string.Empty + unit.GetComponent<UnitCostController>().cost);

        //attack
        var attackCtrl = unit.GetComponent<UnitAttackController>();
        // Physical and magic attack are added and then truncated, e.g. 12.6 + 3.5 = 16.1 is shown
        // as 16.
        SetCardInfoText("UnitAttack/Value", string.Empty + (int)(attackCtrl.attack + attackCtrl.magicAttack));

        //life
        SetCardInfoText("UnitLife/Value", string.Empty + (int)unit.GetComponent<UnitLifeComponent>().maxLife);

        //attack range
        SetCardInfoText("UnitRange/Value", string.Empty + (int)unit.transform.FindChild("AttackRange").GetComponent<BoxCollider2D>().size.x);

        //move speed
        SetCardInfoText("UnitAgility/Value", string.Empty + (int)(unit.GetComponent<UnitMoveController>().speed * 10f));

        var lifeComponent = unit.GetComponent<UnitLifeComponent>();

        SetCardInfoText("UnitDefense/Value", string.Empty + (int)lifeComponent.defense);
        SetCardInfoText("UnitMDef/Value", string.Empty + (int)lifeComponent.magicDefense);

        //rarity
        cardInfoFrame.transform.FindChild("Rarity").Children().Select((v, i) => new { v, i }).ToList().ForEach(a =>
        {
            // The first `rarity` children stay interactable: with rarity 3 and five children,
            // indexes 0–2 are on and 3–4 are off.
            a.v.GetComponent<Toggle>().interactable = a.i < data.rarity;
        });
    }

    private void SetCardInfoText(string path, string text, bool parse = true)
    {
        // When parse is true, text must be an integer string, or int.Parse throws FormatException;
        // a zero is replaced by the coloured markup.
        if (parse && int.Parse(text) == 0)
        {
            cardInfoFrame.transform.FindChild(path).GetComponent<Text>().text = "<color=#91A2F7>0</color>";
        }
        else
        {
            cardInfoFrame.transform.FindChild(path).GetComponent<Text>().text = text;
        }
    }

    /// <summary>
    /// Removes movement, life, weapon, attack and event behaviour so the instance only stands on
    /// screen; Unity's Destroy takes effect at the end of the frame, not immediately.
    /// </summary>
    private void DoUnitInstanceSettings(GameObject unit)
    {
        //physics
        Destroy(unit.GetComponent<UnitMoveController>());
        Destroy(unit.GetComponent<UnitLifeComponent>());
        Destroy(unit.GetComponent<UnitWeaponShotComponent>());
        Destroy(unit.GetComponent<UnitAttackController>());

		//events
		Destroy(unit.GetComponent<UnitEventController>());

        // Viewport (0.225, 0.35) is 22.5% across and 35% up the screen, converted to world space;
        // z is then forced to 0.
        var pos = Camera.main.ViewportToWorldPoint(new Vector3(0.225f, 0.35f, 0f));
        unit.transform.SetPosition(pos.x, pos.y, 0);
        this.cardView = unit;
    }

    public void OnClickUnit()
    {
        if (cardView != null)
        {
            var anim = cardView.GetComponent<UnitAnimatorComponent>().anim;

            var state = anim.GetCurrentAnimatorStateInfo(0);
        }
    }

    public void OnClickBack()
    {
        SoundManager.instance.PlaySE(SoundManager.SEData.Cancel);
        // Unlike the base overlay close, this hides the overlay at once without waiting for a hide
        // animation.
        UIManager.instance.HideOverlay();
    }
}
