/*
 * Declares a class-only attribute that holds a name, empty by default, and that subclasses
 * inherit.
 */
using System;

[AttributeUsage(AttributeTargets.Class, Inherited = true)]
public class PrefabAttribute : Attribute
{
	private string _name;

	public PrefabAttribute() { this._name = string.Empty; }
    public PrefabAttribute(string name) { this._name = name; }

    public string Name { get { return this._name; } }
}
