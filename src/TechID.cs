/// <summary>
/// Names each technology as an enum value numbered in declaration order: Stardust_Bomb is 0,
/// Primitive__Methods is 33, and the trailing Size is 34, the count of entries before it. Adding an
/// entry before Size raises Size by one, and inserting one mid-list renumbers every entry after it.
/// </summary>
public enum TechID
{
    Stardust_Bomb, 									
    Hyperdrive, 									    
    Rope__Making, 							      
    Great_Explorers__1, 					 
    Comfortable__Living_1, 					
    Bronze_Working, 							
    Flight_For__Recreation, 				
    Notes_On_Life__Research_Front, 	 
    Notes_On_Life__Research_Back, 	
    Dynamics, 										
    Refrigeration, 								
    Comfortable__Living_2, 					
    Broken__Lockpick, 						
    Pyrokinetics, 								
    Miners_Old__Notebook, 					
    Weaponry__Handbook, 						
    From_The_Cold__Lands_1, 				
    From_The_Cold__Lands_2, 				
    Great_Explorers__2, 						
    Great_Explorers__3, 						
    You_Feed_Him__For_A_Lifetime, 	  
    Piece_Of_Undying__Wood,			  
    Tips_On_Keeping__Food_Warm, 		
    Wrap_For_That__Burn, 						
    City_Fashion, 										
    Comfortable__Living_3, 				
    All_Things__Bright_And__Glitterful, 
    Shattered__Ancient_Core, 				
    Apothecary, 									
    Fishy__Principles, 						
    Merchants__Implements, 				
    Efficiency, 									
    Athanor, 										
    Primitive__Methods,

    Size
}
