using UnityEngine;
using System.Collections;

public struct Studinfo {
	
	public int position;
	public int value;
	
	public Studinfo(int nPosition, int nValue){
		position = nPosition;
		value = nValue;
	}
}

/**
 * Class for the spawnlogic of the Coinbonus. Calculates and saves the next stud points to come.
 * Returns data as value struct.
 * */
public class SpawnlogicBonus {
	
	public SpawnlogicBonus(){
		IncreasePath();
	}
	
	private static System.Collections.ArrayList furtherpath = new System.Collections.ArrayList();
	/// <summary>
	/// Random.Range(0,2) gives 0 or 1, so the first row starts on either side.
	/// </summary>
	private static bool sideOne = Random.Range(0,2)>0;
	
	private static bool lastRowBlue = false;

	private static void IncreasePath(){
		
		// Rows are 4 to 11 steps long, because the upper bound of the int range is excluded.
		int steps = Random.Range(4,12);
		int baseposition = sideOne?0:1;
		// Credits is 0 or 1; a 0 ends the row with a value of 3 and also makes the next row start
		// with a 3.
		int credits = Random.Range(0,2);
		
		for(int i=0;i<steps;i++){
			
			if(i == 0){
				if(lastRowBlue){
					furtherpath.Add(new Studinfo(baseposition, 3));
					lastRowBlue = false;
				}else{
					furtherpath.Add(new Studinfo(baseposition, 2));
				}
			}else 
			// Der letzte Step soll ein Goldstud haben, dann muss der auf die nächste Seite wechseln.
			if(i == steps-1){
				if(credits == 0){
					furtherpath.Add(new Studinfo(baseposition, 3));
				}else{
					furtherpath.Add(new Studinfo(baseposition, 2));
				}
			}else if(i < 2||i > steps-3){
				furtherpath.Add(new Studinfo(baseposition, 2));
				
			}else{
				furtherpath.Add(new Studinfo(baseposition, 1));
			}
		} 
		
		sideOne = !sideOne;
		
		//nach Gold Richtungswechsel
		if(credits==0){
			lastRowBlue = true;
		}
	}
	
	public static Studinfo GetNextPoint(){
		if(furtherpath.Count <= 0){
			IncreasePath();
			
		}
		Studinfo information = ((Studinfo)furtherpath[0]);
		furtherpath.RemoveAt(0);
		// The list is refilled right after removing an item, so it is never empty between calls.
		if(furtherpath.Count <= 0){
			IncreasePath();
			
		}
		
		return information;
	}
	
	//reset all points if bonus ends normaly (not Collision or complete miss)
	public static void Reset(){
		furtherpath.Clear();
		IncreasePath();
	}
}
