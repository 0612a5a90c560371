/*
 * Connects one store item button to its DragImage master, with id used as the index into
 * master.items.item.
 */
using UnityEngine;

public class StoreItemButton : MonoBehaviour
{
    public DragImage master;
    public int id;

    public void OnButton()
    {
        // Moves the master's selection marker onto this button before selecting the item by id.
        master.toColorGrid.SetActive(true);
        master.toColorGrid.transform.position = transform.position;
        
        master.Selecteding(id);
    }
    public void OnMouseEnters()
    {
        master.mosueEnterDescribes.SetActive(true);
        master.mosueEnterDescribes.transform.position = transform.position;
        // Offsets the description panel 128 right and 75 down in local units from the button.
        master.mosueEnterDescribes.transform.localPosition += new Vector3(128, -75, 0);
        master.SetmedText(master.items.item[id].describe);
    }
    public void OnMouseExits()
    {
        master.mosueEnterDescribes.SetActive(false);
        master.SetmedText("");
    }
    public void RemoveComponent()
    {
    }

}
