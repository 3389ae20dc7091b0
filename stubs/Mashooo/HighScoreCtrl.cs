// Stand-in for the Mashooo online high-score service: no server; the boards are kept in the running program, shared by every control.
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace _3XH
{
    public interface IHighScoreCtrl
    {
        void init(string key, string secret);
        void show(Panel panel);
        void setOnCloseHandler(RoutedEventHandler onCloseHandler);
        void submitScore(long score, string board);
        void getHighScoreList(string board);
    }

    public class API
    {
        private static readonly API _instance = new API();

        public static API Instance
        {
            get { return _instance; }
        }

        public IHighScoreCtrl createHighScoreCtrl()
        {
            return new HighScoreCtrl();
        }
    }

    internal class HighScoreCtrl : IHighScoreCtrl
    {
        private static readonly Dictionary<string, List<long>> Boards = new Dictionary<string, List<long>>();

        private readonly Grid _face = new Grid();
        private readonly Grid _list = new Grid();
        private readonly Button _closeButton = new Button();
        private string _key;
        private string _secret;

        public HighScoreCtrl()
        {
            _closeButton.Name = "CloseButton";
            _closeButton.Content = "Close";
            _face.Children.Add(_list);
            _face.Children.Add(_closeButton);
        }

        public void init(string key, string secret)
        {
            _key = key;
            _secret = secret;
        }

        public void show(Panel panel)
        {
            panel.Children.Add(_face);
        }

        public void setOnCloseHandler(RoutedEventHandler onCloseHandler)
        {
            _closeButton.Click += onCloseHandler;
        }

        public void submitScore(long score, string board)
        {
            if (!Boards.ContainsKey(board)) Boards[board] = new List<long>();
            Boards[board].Add(score);
            getHighScoreList(board);
        }

        public void getHighScoreList(string board)
        {
            while (_list.Children.Count > 0) _list.Children.RemoveAt(0);
            List<long> scores;
            if (!Boards.TryGetValue(board, out scores)) return;
            int rank = 1;
            foreach (long score in scores.OrderByDescending(s => s))
            {
                TextBlock line = new TextBlock();
                line.Text = rank++ + ". " + score;
                _list.Children.Add(line);
            }
        }
    }
}
