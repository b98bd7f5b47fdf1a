/*
 * Singleton holding the fixed list of social products and reporting which are still not done; each
 * check reads the product's PlayerPrefs state at call time.
 */
using UnityEngine;
using System.Collections.Generic;

using Newtonsoft;

public class SocialProductsManager
{
	#region "singleton"
	SocialProductsManager()
	{
		// The _products field initializer runs before this body, so the list already exists here.
		_products.Add( new SocialProduct( "Follow us", PageCredits.TwitterUrl(), 1, "Follow @BoneSwiper on twitter to earn 1 rewind credit?" ) ); 
		_products.Add( new SocialProduct( "Like us" , PageCredits.FacebookUrl(), 1, "Like MiriMex's page on Facebook to earn 1 rewind credit?" ));
		_products.Add( new SocialProduct( "Newsletter" , PageCredits.NewsletterUrl(), 1, "Subscribe to our newsletter to earn 1 rewind credit?" ));
		_products.Add( new SocialProduct( "Rate game", PageCredits.RateUrl(), 1, "Rate BoneSwiper on the store to earn 1 rewind credit?" ));

	}

	private static readonly SocialProductsManager instance = new SocialProductsManager();

	public static SocialProductsManager Instance {
		get { return instance; }
	}
	#endregion
	
	List<SocialProduct>		_products	= new List<SocialProduct>();

	public List<SocialProduct> GetProducts( bool onlyIfNotDone = false )
	{
		// Without the filter the internal list itself is returned, so changes made by the caller
		// alter the manager's list.
		if ( !onlyIfNotDone )
			return _products;

		List<SocialProduct> notDone = new List<SocialProduct>();
		foreach( SocialProduct p in _products )
		{
			if ( !p.isDone )
				notDone.Add( p );
		}
		return notDone;
	}

	public bool IsAllDone()
	{
		foreach( SocialProduct p in _products )
		{
			if ( !p.isDone )
				return false;
		}
		
		// An empty list counts as all done.
		return true;
	}
	
}
