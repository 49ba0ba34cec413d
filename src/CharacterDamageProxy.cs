/*
 * Stores CharacterDamage's tunable values, with deadReplacement held as an AssetReference, so they
 * can be copied out of one component, pasted into another and compared. Paste turns the reference
 * back into a Transform through As<Transform>. The die sound, renderer and flash state are not
 * carried.
 */
using UnityEngine;

public class CharacterDamageProxy : ComponentProxy
{
    public float hitPoints = 100;
    public AssetReference deadReplacement;
    public int EnemyCounters;
    public float bodyStayTime = 15.0f;
    public bool notParent = false;
    public bool removeBody;

    public override Component CopyComponentValuesIntoProxy(Component c)
    {
        CharacterDamage damage = (CharacterDamage)c;

        // hitPoints is read as it stands now; after Start has run it already includes the
        // difficulty multiplier, which a paste would then carry into another component.
        this.hitPoints = damage.hitPoints;
        this.EnemyCounters = damage.EnemyCounters;
        this.notParent = damage.notParent;
        this.removeBody = damage.removeBody;
        this.bodyStayTime = damage.bodyStayTime;

        // A new AssetReference is built from the Transform on every copy.
        deadReplacement = new AssetReference(damage.deadReplacement);

        return damage;
    }

    public override Component PasteProxyValuesIntoComponent(Component c)
    {
        CharacterDamage damage = (CharacterDamage)c;

        damage.hitPoints = this.hitPoints;
        damage.EnemyCounters = this.EnemyCounters;
        damage.notParent = this.notParent;
        damage.removeBody = this.removeBody;
        damage.bodyStayTime = this.bodyStayTime;
        // deadReplacement must already be set, as by an earlier copy; if it is null, calling As
        // throws NullReferenceException.
        damage.deadReplacement = this.deadReplacement.As<Transform>();


        return damage;
    }

    public bool Equals(CharacterDamageProxy other)
    {
        if (other == null)
        {
            return false;
        }

        // Floats are compared exactly. deadReplacement comes last and must be non-null on this
        // proxy for the call to succeed.
        return  this.hitPoints.Equals(other.hitPoints) &&
                this.EnemyCounters.Equals(other.EnemyCounters) &&
                this.notParent.Equals(other.notParent) &&
                this.removeBody.Equals(other.removeBody) && 
                this.bodyStayTime.Equals(other.bodyStayTime) 
                && this.deadReplacement.Equals(other.deadReplacement);
    }

    public override bool Equals(System.Object obj)
    {
        return Equals(obj as CharacterDamageProxy);
    }
}
