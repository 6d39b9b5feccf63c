/*
 * Renders one nation entry in a selectable list. refreshView shows the NationVO's icon and name
 * with the selection marker off, and selecting the entry turns the marker on and passes the nation
 * to the parent ChooseNationView.
 */
using UnityEngine;
using UnityEngine.UI;

public class NationRender : ARender {

    protected override void refreshView() {
        base.refreshView();
        transform.Find("selected").gameObject.SetActive(false);
        NationVO vo = data as NationVO;
        transform.Find("icon").GetComponent<Image>().sprite = Resources.Load<Sprite>(vo.icon);
        transform.Find("Text").GetComponent<Text>().text = vo.name;
    }

    public override void onSelect() {
        transform.Find("selected").gameObject.SetActive(true);
        transform.GetComponentInParent<ChooseNationView>().onSelectTeam(data as NationVO);
    }

    public override void onDisSelect() {
        transform.Find("selected").gameObject.SetActive(false);
    }
}
