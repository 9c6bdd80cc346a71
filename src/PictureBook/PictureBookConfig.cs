/*
 * Static settings shared across scenes: the picture-book category chosen in the menu, which the
 * camera and item generator read later, plus an ambient light colour.
 */
using UnityEngine;


namespace PictureBook
{
   public static class PictureBookConfig
   {
		#region FIELDS
            
         /// <summary>
         /// None is the starting value until a choice is made. All is set by the AR modes so that
         /// every category's data loads.
         /// </summary>
         public enum _Category
         {
             None,
			 All,
             Dinosaurs,
             Safari,
             Domestic,
             Birds,
             Critters,
             Wild,
             Insects,
             Beetles,
             Sealife,
             Planets
         }
		
		private static _Category category = _Category.None;
		
		
		
		/// <summary>
		/// Light grey at 0.8 per channel, fully opaque; nothing in this class reads it.
		/// </summary>
		public static Color ambientLight = new Color(0.8f, 0.8f, 0.8f, 1f);

		
		#endregion
		
		
		#region PROPERTIES
		
		public static _Category Category
		{
			set{ category = value; }
			get{ return category; }
		}
		
		#endregion
		
		#region EVENT HANDLER
		
		 // A STATIC CONSTRUCTOR.
		static PictureBookConfig()
		{
			Debug.Log("PictureBookConfig class STATIC constructor!!!!");
		}
		#endregion
   }
}
