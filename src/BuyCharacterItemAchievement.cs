/*
 * Achieved when the equipped part in the chosen group differs from one fixed part name. Each group
 * reads its own CharacterParts slot (foot 0, head 2, body 3, leg 4), and any other group gives
 * false.
 */
using System;

public class BuyCharacterItemAchievement : Achievement
{
    public GSRiderPart.Group ItemGroup;

    public override Boolean Check()
    {
        switch (this.ItemGroup)
        {
            case GSRiderPart.Group.Body:
                return GSApp.CharacterParts[3] != "Body_5";
            case GSRiderPart.Group.Foot:
                return GSApp.CharacterParts[0] != "Shoes_8";
            case GSRiderPart.Group.Head:
                return GSApp.CharacterParts[2] != "Helmet_8";
            case GSRiderPart.Group.Leg:
                return GSApp.CharacterParts[4] != "Legs_12";
        }

        return false;
    }
}
