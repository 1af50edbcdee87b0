/*
 * Manages groups of lift and place Interaction pairs for carrying objects. setCurrentGroup selects
 * a group by name, turns the carry flag off on every group and back on for the chosen one.
 * liftThing then makes that group's place points clickable instead of its lift points. placeThing
 * makes only the named pair's lift point clickable again, then turns carry off and on across every
 * group.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class CarryPointManager : MonoBehaviour {
    [System.Serializable]
    public class carryGroup
    {
        public string groupName;
        [System.Serializable]
        public class InteractionPair
        {
            public string pairName;
            public Interaction lift;
            public Interaction place;
        }
        public List<InteractionPair> pairs;


        /// <summary>
        /// Sets the carry flag on both halves of every pair and calls CheckClickable after each
        /// change.
        /// </summary>
        public void setAllState(bool state)
        {
            foreach (InteractionPair item in pairs)
            {
                item.lift.SetCarry(state);
                item.lift.CheckClickable();
                item.place.SetCarry(state);
                item.place.CheckClickable();
            }
        }
        public void lift()
        {
            foreach (InteractionPair item in pairs)
            {
                item.lift.SetClickable(false);
                item.lift.CheckClickable();
                item.place.SetClickable(true);
                item.place.CheckClickable();
            }
        }
        /// <summary>
        /// First makes every lift and place point unclickable, then makes the lift of the first
        /// pair with a matching name clickable again.
        /// </summary>
        public void Place(string pair)
        {
            foreach (InteractionPair item in pairs)
            {
                item.lift.SetClickable(false);
                item.lift.CheckClickable();
                item.place.SetClickable(false);
                item.place.CheckClickable();
            }
            InteractionPair currentPair = pairs.FirstOrDefault(i => i.pairName == pair);
            currentPair.lift.SetClickable(true);
        }


        public void enableAllPlace()
        {
            foreach (InteractionPair item in pairs)
            {
                item.lift.SetCarry(true);
                item.lift.CheckClickable();
                item.place.SetCarry(false);
                item.place.CheckClickable();
            }
        }
        public void enableAll()
        {
            foreach (InteractionPair item in pairs)
            {
                item.lift.SetCarry(true);
                item.lift.CheckClickable();
                item.place.SetCarry(true);
                item.place.CheckClickable();
            }
        }
    }
    public List<carryGroup> carryGroups;

    public carryGroup currentGroup;

    public void liftThing()
    {
        currentGroup.lift();
    }

    public void placeThing(string pairName)
    {
        currentGroup.Place(pairName);
        // After these two loops, every group's carry flag is true, including groups that
        // setCurrentGroup had turned off.
        foreach (carryGroup item in carryGroups)
        {
            item.setAllState(false);
        }
        foreach (carryGroup item in carryGroups)
        {
            item.setAllState(true);
        }
    }
    public void setAll(bool state)
    {

    }

    public void setCurrentGroup(string group)
    {
        carryGroup currentCarryGroup = carryGroups.FirstOrDefault(i => i.groupName == group);
        currentGroup = currentCarryGroup;
        foreach (carryGroup item in carryGroups)
        {
            item.setAllState(false);
        }
        currentGroup.setAllState(true);
    }
}
