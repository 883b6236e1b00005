using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Attach this script to a reference placeholder to use an animation event to call a passed in method
/// This will work perfectly with a script that calls an abilty once an animation is completed
/// </summary>

public class AnimationEventRef : MonoBehaviour
{

    //Gets set to our list of passed in methods for the GUI
    [HeaderAttribute("Names of referred methods")]
    public string[] _methods;

    //Create a list of methods to call (this will be set up through the attached animation event (or via code) in the inspector)
	private List<System.Action> MethodsToCall; 
	
	//Set up our methods list
	public void Init(System.Action[] methods)
	{
        //init a new list
		MethodsToCall = new List<System.Action>();
		
		//Add our methods list to the list we just created
		MethodsToCall.AddRange(methods);
		
		//Create a new array with the same size as our methods list
		_methods = new string[methods.Length];
		
		//loop through our methods list
		for (int i = 0; i < methods.Length; i++)
		{
			//set our _methods array to the methods name
			_methods[i] = methods[i].Method.Name;
		}
	}
	
	//This is the main method that calls a method. 
	//This will work with any animation event pointed to this ref script
	public void Method1()
	{

		// Method1 to Method6 call slots 0 to 5, and a slot past the list length is skipped. Init
		// must run before any event fires, or MethodsToCall is null.
		if (MethodsToCall.Count >= 1)
		{   
			Debug.Log("Start metod "+MethodsToCall.Count);
			MethodsToCall[0]();
		}
	}

    public void Method2()
    {

        if (MethodsToCall.Count >= 2)
        {
            Debug.Log("1Start metod " + MethodsToCall.Count);
            MethodsToCall[1]();
        }
    }

    public void Method3()
    {

        if (MethodsToCall.Count >= 3)
        {
            MethodsToCall[2]();
        }
    }
    public void Method4()
    {

        if (MethodsToCall.Count >= 4)
        {
            MethodsToCall[3]();
        }
    }
    public void Method5()
    {

        if (MethodsToCall.Count >= 5)
        {
            MethodsToCall[4]();
        }
    }
    public void Method6()
    {

        if (MethodsToCall.Count >= 6)
        {
            MethodsToCall[5]();
        }
    }
}
