/*
 * Holds one mosque's details; coordinates and distance are strings, and MosqueImageUrl builds the
 * image address from MosqueImage.
 */
using System;
namespace Torreria.Models.Mosque
{
    public class Mosque
    {
		public int    MosqueId  {get;set;}
		public string MosqueName  {get;set;}
		public string MosqueDescription  {get;set;}
		public string Address  {get;set;}
		public string MosqueImage  {get;set;}
		public bool   IsActive  {get;set;}
		public bool   WomanCorner  {get;set;}
		public string Latitude  {get;set;}
		public string Longitude  {get;set;}
		public string Distance  {get;set;} 
		public bool   SpecialsPlaces  {get;set;}
		public string MosqueType  {get;set;}
		public int    PlacesNumber  {get;set;}

        /// <summary>
        /// Spaces in MosqueImage become %20 before the name is appended to a fixed base path; a
        /// null MosqueImage makes Replace throw a NullReferenceException.
        /// </summary>
        public string MosqueImageUrl
        {
            get
            {
                string MosqueImage = this.MosqueImage.Replace(" ", "%20");
                return "https://prayertimes.example/admin/Document/Mosque/"+ MosqueImage;
            }

        }
    }
}
