/*
 * Puppet wrath of heaven that adds nothing to WrathofHeaven beyond its constructor.
 */
using UnityEngine;
using Proj;

public class P2PPuppetWrathofHeaven : WrathofHeaven
{
	public P2PPuppetWrathofHeaven()
		: base()
	{}
}
