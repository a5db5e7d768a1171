/*
 * Abstract Unity component contract: a subclass returns a token's current value by id and adds or
 * removes listeners that are told when that token changes.
 */
using UnityEngine;

public abstract class TextTokenDataProvider : MonoBehaviour 
{
	public delegate	void OnTokenChangedDelegate( string tokenId );
	
	public abstract	string GetTokenValue( string tokenId );
	public abstract void	SubscribeOnTokenChanged( OnTokenChangedDelegate listener, string tokenId );
	public abstract void	UnsubscribeOnTokenChanged( OnTokenChangedDelegate listener, string tokenId );
}
