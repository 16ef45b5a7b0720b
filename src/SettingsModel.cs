namespace ScaryHouse
{
    public static class SettingsModel
    {
        /// <summary>The same conversion as Constants.degreeToRadian.</summary>
        public static float degreeToRadian(float degrees)
        {
            return Constants.degreeToRadian(degrees);
        }
    }
}
