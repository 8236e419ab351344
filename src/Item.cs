using System;
using UnityEngine;

[Serializable]
public class Item : MonoBehaviour {
	
	// controls to set which items are added to which item boxes
    public bool randomItem = true;
    public bool missile = true;
    public bool shield = true;
    public bool heal = true;
    public bool smokescreen = true;
    
	// item names
    string missileitem = "missile";
    string shielditem = "shield";
    string healitem = "heal";
    string smokescreenitem = "smokescreen";
	
	// contains a list of the items possible based on the user's previously specified selections
    public UnityScript.Lang.Array items = new UnityScript.Lang.Array();

	// make the items ready
    public void Start(){
		// Each enabled flag adds one name; all flags off leaves the list empty.
		if(missile == true)
			items.Push(missileitem);
		if(shield == true)
			items.Push(shielditem);
		if(heal == true)
			items.Push(healitem);
		if(smokescreen == true)
			items.Push(smokescreenitem);
    }
	
	// give the player an item, allows the player to pick up items. make sure that there is room in the inventory on the player
    public void OnTriggerEnter(Collider car){

		// Only colliders tagged Player can collect, and the collider's own object must carry
		// Inventory.
		if(car.transform.tag == "Player")
		{
			dynamic inventory = (car.transform.GetComponent("Inventory"));
			// The box spends no health, unlike the get-item button, and needs a free item slot.
			if(inventory.canAddItem() && inventory.getItemCount() < inventory.getItemSlots())
        		inventory.addItem(itemSelector());
		}
    }
    
	// randomly select an item
    public dynamic itemSelector(){
       
        //choose a numbered item from user's list of possible items
        int pick = UnityEngine.Random.Range(0,items.length);
        
        // An empty list makes Range(0,0) return 0, so this index is out of range.
        return items[pick];
    }
}
