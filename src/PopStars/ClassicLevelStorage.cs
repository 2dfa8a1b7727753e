/*
 * Holds the progress of one classic game (mode, level, running score, board matrix, retry count
 * and best score) and turns it into a plain key/value dictionary and back for JSON storage.
 * OpenNextGame and Reset are the two ways the game state moves on.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zenmera.PopStars
{
	public class ClassicLevelStorage : JsonSerializable
	{
		private const string MODE_KEY = "mode";
		private const string LEVEL_KEY = "level";
		private const string SCORE_KEY = "score";
		private const string MATRIX_KEY = "matrix";
		private const string RETRY_COUNT_KEY = "retryCount";
		private const string MAX_SCORE_KEY = "max_score";
		
		private PlayMode mode;
		private int currentScore;
		private int retryCount;
		private int maxScore;
		/// <summary>
		/// A fresh game starts at level 1.
		/// </summary>
		private int currentLevelId = 1;
		private List<List<int>> currentMatrix = new List<List<int>>();
		
		public PlayMode Mode {
			get {
				return mode;
			}
			set {
				mode = value;
			}
		}
		
		public int CurrentLevelId {
			get {
				return currentLevelId;
			}
			set {
				currentLevelId = value;
			}
		}
		
		public int CurrentScore {
			get {
				return currentScore;
			}
			set {
				currentScore = value;
			}
		}
		
		public int RetryCount {
			get {
				return retryCount;
			}
			set {
				retryCount = value;
			}
		}
		
		public int MaxScore {
			get {
				return maxScore;
			}
			set {
				maxScore = value;
			}
		}
		
		public List<List<int>> CurrentMatrix {
			get {
				return currentMatrix;
			}
			set {
				currentMatrix = value;
			}
		}
		
		/// <summary>
		/// Advances one level and empties the board; score, retry count and max score carry over.
		/// </summary>
		public void OpenNextGame(PlayMode mode)
		{
			currentLevelId++;
			currentMatrix.Clear();
		}
		
		public override object ToJsonObject()
		{
			Dictionary<string, object> json = new Dictionary<string, object>();
			json[MODE_KEY] = (int)mode;
			json[LEVEL_KEY] = currentLevelId; 
			json[SCORE_KEY] = currentScore;
			// The matrix list goes in as it is, a list of int lists, with no copy made.
			json[MATRIX_KEY] = currentMatrix;
			json[RETRY_COUNT_KEY] = retryCount;
			json[MAX_SCORE_KEY] = maxScore;
			return json;
		}
		
		public override void FromJsonObject(object json)
		{
			// The argument must be a string-keyed dictionary, or the cast throws.
			Dictionary<string, object> dict = (Dictionary<string, object>)json;
			mode = (PlayMode)JsonUtils.TryGet<int>(dict, MODE_KEY);
			currentLevelId = JsonUtils.TryGet<int>(dict, LEVEL_KEY);
			currentScore = JsonUtils.TryGet<int>(dict, SCORE_KEY);
			retryCount = JsonUtils.TryGet<int>(dict, RETRY_COUNT_KEY);
			maxScore = JsonUtils.TryGet<int>(dict, MAX_SCORE_KEY);
			
			List<object> matrix = JsonUtils.TryGet<List<object>>(dict, MATRIX_KEY);
			// Without a matrix key the current board stays as it was.
			if (matrix != null)
			{
				currentMatrix = new List<List<int>>();
				foreach (object row in matrix)
				{
					List<int> intRow = new List<int>();
					foreach (object i in (List<object>)row)
					{
						// Each cell is unboxed straight to int, so the parsed value must be a
						// boxed int.
						intRow.Add((int)i);
					}
					currentMatrix.Add(intRow);
				}
			}
		}
		
		/// <summary>
		/// Clears the game but keeps mode and max score, so the best score survives a restart.
		/// </summary>
		public void Reset()
		{	
			currentLevelId = 1;
			currentScore = 0;
			retryCount = 0;
			currentMatrix.Clear();
		}
	}

	
}
