/*
 * Shows a game's result next to an embedded high-score control and keeps a best time in isolated
 * storage. Initialize must run before the other methods, because it creates the control they all
 * call into. SetScore submits the time, updates the stored best and fills both text blocks;
 * ShowScore only asks the control for the leaderboard.
 */
using System;
using System.IO.IsolatedStorage;
using DRAREBEX.DRAREBEXEngine.UtilityService;
using DRAREBEX.RideWavesGame.Models;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using _3XH;



namespace DRAREBEX.RideWavesGame.Views
{
	public partial class ScoreRankView : UserControl
	{
		private IHighScoreCtrl MashoooHighScoreCtrl;

		public float Score { get; private set; }
		private string _highScore;
		private string _gameId = @"00000000-0000-0000-0000-000000000000";
		
		public ScoreRankView()
		{
			InitializeComponent();
			
		}
		
		public void Initialize ()
		{
			this.initMashoooHighScoreCtrl();
		}
		
		// Mashooooo High Score Api Integration
		
		#region Mashooooo High Score Api Integration
		internal static string EncryptString( string text)
		{
		    int num = text.Length;
		    char[] array = text.ToCharArray();
		    char[] array2 = new char[num];
		    int num2 = 17170;
		    while (--num >= 0)
		    {
		        array2[num] = (char)((int)array[num] ^ num2++);
		    }
		    return new string(array2);
		}
		private string getMashoooAPISecret ()
		{
			string secret = "";
			secret = EncryptString(secret);
			
			return secret;
		}
		/// <summary>
		/// Creates the control, sets it up with the key and the transformed secret, and places it
		/// in its placeholder.
		/// </summary>
		private void initMashoooHighScoreCtrl ()
		{
			MashoooHighScoreCtrl = API.Instance.createHighScoreCtrl();
			MashoooHighScoreCtrl.init("YOUR_HIGHSCORE_API_KEY", this.getMashoooAPISecret());
			
			MashoooHighScoreCtrl.show(MashoooHighScoreCtrlPlaceHolder);
		}
		#endregion
		
		public void setOnCloseHandler ( RoutedEventHandler onCloseHandler )
		{
			MashoooHighScoreCtrl.setOnCloseHandler(onCloseHandler);
		}
		
		public void ShowScore()
		{
			MashoooHighScoreCtrl.getHighScoreList("LongestTime");
		}

		public void SetScore(TimeSpan score)
		{
			// The control receives the time in ticks on the LongestTime board, while the local
			// best is compared in milliseconds.
			MashoooHighScoreCtrl.submitScore(score.Ticks, "LongestTime");
			this.Score = (float)score.TotalMilliseconds;
			this.SaveScore();
			
			ScoreTextBlock.Text = TimeUtility.ToStopWatchString(score);
			BestScoreTextBlock.Text = _highScore;
		}
		
		private void SaveScore ()
		{
		    float highScore = 0;
		
		    // On first use the setting is created at 0, so any positive time becomes the best.
		    if (!IsolatedStorageSettings.ApplicationSettings.Contains("HighScore"))
		    {
		        IsolatedStorageSettings.ApplicationSettings.Add("HighScore", highScore);
		    }
		    else
		    {
		        highScore = (float)IsolatedStorageSettings.ApplicationSettings["HighScore"];
		    }
		
		    // A stored 30000 and a new 45000 milliseconds leave 45000, shown as a 45-second
		    // stopwatch string.
		    highScore = Math.Max(this.Score, highScore);
		    IsolatedStorageSettings.ApplicationSettings["HighScore"] = highScore;
		
		    IsolatedStorageSettings.ApplicationSettings.Save();
		
		    _highScore = TimeUtility.ToStopWatchString(new TimeSpan (0, 0, 0, 0, (int)highScore));
		}
		
	}
	
}
