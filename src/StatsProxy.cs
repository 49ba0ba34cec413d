/*
 * Copies Stats' health and maxHealth by field name into matching public fields and writes them
 * back, using the base class's field helpers. Two proxies are equal when both values match.
 */
using UnityEngine;	

public class StatsProxy : ComponentProxy {
	public float health;
	public float maxHealth;

	override public Component CopyComponentValuesIntoProxy (Component c) {
		Stats s = (Stats)c;
		health=(float)GetFieldValue(s,"health");
		maxHealth=(float)GetFieldValue(s,"maxHealth");
		return s;
	}
	override public Component PasteProxyValuesIntoComponent (Component c) {
		Stats s = (Stats)c;
		SetFieldValue(s,"health",health);
		SetFieldValue(s,"maxHealth",maxHealth);
		return s;
	}
	

	public bool Equals(StatsProxy other) {
		if (ReferenceEquals(other, null)) return false;
		return (health.Equals(other.health)&&maxHealth.Equals(other.maxHealth));
	}

	public override bool Equals (System.Object obj){
		return Equals (obj as StatsProxy);
	}
	
}
