/*
 * Explicitly numbered keys with no zero member, so a defaulted key matches no name.
 */
namespace DLL_Common.UserAssets.KeyValueProperties {
	public enum KeyValuePropertiesKeyID {
		DeckEnvironment = 1,
		MiniBanner = 100,
	}
}
