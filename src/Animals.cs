/*
 * Plain data holder for an integer id and a name, both set in the constructor and changeable
 * through setters.
 */
using System;
public class Animals
{
	private int id;
	private string name;


	public Animals(int _id, string _name)
	{	
		id = _id;
		name = _name;

	}


	public int getID() {
		return id;
	}

	public  String getname() {
		return name;
	}
		
	public void setID(int _id) {
		id = _id;
	}


	public void setName(String _name) {
		name = _name;
	}
}
