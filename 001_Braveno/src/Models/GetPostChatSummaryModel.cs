/*
 * Newtonsoft.Json model for a post-chat room summary. Each property is tied to a camelCase JSON
 * key through JsonProperty, so renaming a C# property does not change the serialized format.
 */
using Newtonsoft.Json;
using System;

namespace Braveno.Models
{
    public class GetPostChatSummaryModel
	{
		[JsonProperty(propertyName: "roomId")]
		public int RoomId { get; set; }

		[JsonProperty(propertyName: "userId")]

		public string UserId { get; set; }

		[JsonProperty(propertyName: "promptId")]

		public int PromptId { get; set; }

		[JsonProperty(propertyName: "showId")]
		public int ShowId { get; set; }

		[JsonProperty(propertyName: "prompt")]
		public string Prompt { get; set; }

		[JsonProperty(propertyName: "promptType")]
		public string PromptType { get; set; }

		[JsonProperty(propertyName: "show")]
		public string Show { get; set; }

		[JsonProperty(propertyName: "id")]
		public int Id { get; set; }

		[JsonProperty(propertyName: "posterPath")]
		public string PosterPath { get; set; }

		/// <summary>
		/// DateTime is non-nullable, so a JSON null here makes Json.NET throw, while a missing key
		/// leaves DateTime.MinValue.
		/// </summary>
		[JsonProperty(propertyName: "createdDate")]
		public DateTime CreatedDate { get; set; }

		[JsonProperty(propertyName: "createdBy")]
		public string CreatedBy { get; set; }

		[JsonProperty(propertyName: "isDeleted")]
		public bool IsDeleted { get; set; }

		[JsonProperty(propertyName: "modifiedDate")]
		public DateTime ModifiedDate { get; set; }

		[JsonProperty(propertyName: "modifiedBy")]
		public string ModifiedBy { get; set; }

		/// <summary>
		/// TotalUnRead and ShowCounter arrive as separate keys, and nothing here derives one from
		/// the other.
		/// </summary>
		[JsonProperty(propertyName: "totalUnRead")]
		public int TotalUnRead { get; set; }

		[JsonProperty(propertyName: "showCounter")]
		public bool ShowCounter { get; set; }

		[JsonProperty(propertyName: "lastMessage")]
		public string LastMessage { get; set; }

		/// <summary>
		/// JSON "episode" and "season" fill PromptEpisode and PromptSeason, not Episode and Season,
		/// which take "rightEpisode" and "rightSeason" instead.
		/// </summary>
		[JsonProperty(propertyName: "episode")]
		public int PromptEpisode { get; set; }

		[JsonProperty(propertyName: "season")]
		public int PromptSeason { get; set; }

		[JsonProperty(propertyName: "rightEpisode")]
		public int Episode { get; set; }

		[JsonProperty(propertyName: "rightSeason")]
		public int Season { get; set; }

		[JsonProperty(propertyName: "userName")]
		public string UserName { get; set; }

		[JsonProperty(propertyName: "episodeName")]
		public string EpisodeName { get; set; }
	}
}
