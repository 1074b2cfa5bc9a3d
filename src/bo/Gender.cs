namespace Introduction.bo
{
	/// <summary>
	/// Enumerates the gender.
	/// </summary>
	public enum Gender
	{
		/// <summary>
		/// The list view tests only Male and shows every other value as Female.
		/// </summary>
		Male,
		Female
	}
}
