/*
 * Plain data holder for one article import: its ids, keywords, link line, story text, photo ids
 * and hero photo id.
 */
using System.Collections.Generic;
namespace Elsavel.Data
{
  public class importArticlePhoto
  {
    
	public int article_id {get;set;}
	
	public int article_wordpress_id {get;set;}
	
	public string article_keywords {get;set;}
	
	public string article_linkline {get;set;}
	
	public string article_story {get;set;}
	
	public List<int> PhotoIds {get;set;}

  public int HeroPhotoID {get;set;}
    
  }

}
