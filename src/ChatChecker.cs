/*
 * Masks banned words in chat text with asterisks. Setup loads the word list once from a text
 * resource: one word per line, trimmed, lower-cased, with blank lines and duplicates dropped.
 * SetFilter(string) then finds those words in the message regardless of case.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChatChecker
{
    /// <summary>
    /// Stays null until Setup runs, so Setup must be called before a non-empty message is filtered.
    /// </summary>
    private List<String> _swearWords = null;

    public void Setup()
    {
        // 욕설
        if (_swearWords == null)
        {
            _swearWords = new List<String>();
            // Loads the word list only on the first Setup call; later calls keep the list already
            // built.
            SetFilter(ResourceManager.Instance.LoadResource(1066, null, false) as TextAsset);
        }
    }

    private void SetFilter(TextAsset insultFilter)
    {
        if (insultFilter != null &&
           String.IsNullOrEmpty(insultFilter.text) == false)
        {
            String[] wordList = insultFilter.text.Split('\n');
            for (int i = 0; i < wordList.Length; ++i)
            {
                // Trim also removes any carriage return left before each newline by the split.
                String word = wordList[i].Trim();

                word = word.ToLower();

                if (String.IsNullOrEmpty(word) == false && _swearWords.Contains(word) == false)
                {
                    _swearWords.Add(word);
                }
            }
        }
    }

    /// <summary>
    /// Searches a lower-cased copy and masks both the copy and msg at the same index, so msg keeps
    /// its original case outside masked spans. Example: word "bad" turns "A BAD day" into "A ***
    /// day".
    /// </summary>
    public String SetFilter(String msg)
    {
        if (string.IsNullOrEmpty(msg))
        {
            return msg;
        }

        String filter = msg;

        filter = filter.ToLower();

        if (!string.IsNullOrEmpty(filter))
        {
            for (int i = 0; i < _swearWords.Count; ++i)
            {
                // Masking the copy as well lets each loop end, because the asterisks no longer
                // match the word.
                while (filter.Contains(_swearWords[i]))
                {
                    String replaceMsg = String.Empty;
                    for (int j = 0; j < _swearWords[i].Length; ++j)
                    {
                        replaceMsg += '*';
                    }

                    int idx = filter.IndexOf(_swearWords[i]);

                    msg = msg.Remove(idx, _swearWords[i].Length);
                    msg = msg.Insert(idx, replaceMsg);

                    filter = filter.Remove(idx, _swearWords[i].Length);
                    filter = filter.Insert(idx, replaceMsg);
                }
            }

            return msg;
        }

        return msg;
    }
}
