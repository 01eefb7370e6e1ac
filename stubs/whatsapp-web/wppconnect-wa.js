// Stand-in for the WPP library (wppconnect wa-js) over the stand-in page's signed-in account
// (window.WA_ACCOUNT, loaded from data.js). Sends append messages to the chat; group, chat-state,
// profile and presence calls change the account; queries read it.
(function () {
  var acc = window.WA_ACCOUNT;
  if (!acc) return;
  var data = window.WA_DATA;
  var seq = 0;

  function user(id) { return String((id && id._serialized) || id || '').split('@')[0]; }
  function wid(id) {
    id = (id && id._serialized) || String(id || '');
    if (id.indexOf('@') < 0) id = id.replace(/\D/g, '') + '@c.us';
    var p = id.split('@');
    return { user: p[0], server: p[1], _serialized: id, toString: function () { return id; } };
  }
  function exists(number) {
    number = user(number);
    return number === acc.number || data.registered.indexOf(number) >= 0 ||
      data.accounts.some(function (a) { return a.number === number; }) ||
      acc.contacts.some(function (c) { return c.number === number; });
  }
  function group(id) {
    id = wid(id)._serialized;
    var g = acc.groups.filter(function (x) { return x.id === id; })[0];
    if (!g) throw new Error('group not found: ' + id);
    return g;
  }
  function contactName(number) {
    var c = acc.contacts.filter(function (x) { return x.number === number; })[0];
    return c ? c.name : '';
  }
  function chatOf(id, create) {
    id = wid(id)._serialized;
    var c = acc.chats.filter(function (x) { return x.id === id; })[0];
    if (!c && create) {
      var g = acc.groups.filter(function (x) { return x.id === id; })[0];
      c = { id: id, name: g ? g.subject : contactName(user(id)), unreadCount: 0, messages: [] };
      acc.chats.push(c);
    }
    return c;
  }
  function chatModel(c) {
    var g = acc.groups.filter(function (x) { return x.id === c.id; })[0];
    return { id: wid(c.id), name: c.name, formattedTitle: c.name, unreadCount: c.unreadCount || 0, isGroup: !!g,
      archive: !!c.archived, pin: c.pinned ? 1 : 0, muteExpiration: c.muted ? -1 : 0,
      groupMetadata: g ? groupModel(g) : undefined };
  }
  function msgModel(c, m) {
    return { id: { _serialized: m.id, fromMe: !!m.fromMe, remote: c.id }, body: m.body, type: m.type || 'chat',
      pollName: m.pollName, from: m.fromMe ? acc.number + '@c.us' : c.id, to: m.fromMe ? c.id : acc.number + '@c.us',
      isGroupMsg: c.id.indexOf('@g.us') > 0, t: m.t || 0,
      isNewMsg: !m.fromMe && c.messages.indexOf(m) >= c.messages.length - (c.unreadCount || 0), ack: 1, caption: m.caption, filename: m.filename };
  }
  function participant(n, g) {
    return { id: wid(n), isAdmin: g.admins.indexOf(n) >= 0, isSuperAdmin: g.owner === n, contact: { pushname: contactName(n) } };
  }
  function groupModel(g) {
    return { id: wid(g.id), subject: g.subject, desc: g.desc, announce: !!g.announce, size: g.participants.length, owner: wid(g.owner),
      participants: g.participants.map(function (n) { return participant(n, g); }) };
  }
  function send(to, msg) {
    if (to && to.indexOf && to.indexOf('@g.us') > 0) {
      var g = group(to);
      if (g.participants.indexOf(acc.number) < 0) throw new Error('not a participant');
      if (g.announce && g.admins.indexOf(acc.number) < 0) throw new Error('only admins can send');
    } else if (!exists(to)) {
      throw new Error('number not registered');
    }
    var c = chatOf(to, true);
    msg.id = 'true_' + wid(to)._serialized + '_' + (++seq) + '_' + Date.now();
    msg.fromMe = true;
    msg.t = Math.floor(Date.now() / 1000);
    c.messages.push(msg);
    return { id: msg.id, ack: 1, to: wid(to)._serialized, sendMsgResult: Promise.resolve('OK') };
  }
  function later(v) { return new Promise(function (r) { setTimeout(function () { r(v); }, 10); }); }
  function findMsg(id) {
    id = (id && id._serialized) || id;
    for (var i = 0; i < acc.chats.length; i++)
      for (var j = 0; j < acc.chats[i].messages.length; j++)
        if (acc.chats[i].messages[j].id === id) return { chat: acc.chats[i], msg: acc.chats[i].messages[j] };
    return null;
  }
  function setChat(field, value) { return function (id) { chatOf(id, true)[field] = value; return later(true); }; }

  window.WPP = {
    isReady: true,
    conn: {
      getMyUserId: function () { return wid(acc.number); },
      isAuthenticated: function () { return later(true); },
      isMultiDevice: function () { return true; },
      markAvailable: function () { acc.presence = 'available'; return later(true); },
      markUnavailable: function () { acc.presence = 'unavailable'; return later(true); },
      logout: function () { acc.loggedOut = true; localStorage.removeItem('account'); return later(true); }
    },
    contact: {
      list: function () {
        return later(acc.contacts.map(function (c) {
          return { id: wid(c.lid ? c.lid + '@lid' : c.number), name: c.name, pushname: c.name, isMyContact: c.isMyContact !== false, isUser: true, isBusiness: !!c.business };
        }));
      },
      get: function (id) {
        var n = user(id), c = acc.contacts.filter(function (x) { return x.number === n; })[0];
        return later(c ? { id: wid(n), name: c.name, pushname: c.name, isMyContact: true, isBusiness: !!c.business } : null);
      },
      queryExists: function (id) { return later(exists(id) ? { wid: wid(user(id)), biz: false } : null); },
      getPnLidEntry: function (id) {
        var c = acc.contacts.filter(function (x) { return x.lid === user(id); })[0];
        return later({ phoneNumber: wid(c ? c.number : user(id)) });
      },
      getProfilePictureUrl: function (id) { return later('file:///profile/' + user(id) + '.jpg'); },
      getCommonGroups: function (id) {
        var n = user(id);
        return later(acc.groups.filter(function (g) { return g.participants.indexOf(n) >= 0 && g.participants.indexOf(acc.number) >= 0; })
          .map(function (g) { return wid(g.id); }));
      },
      getBusinessProfile: function (id) {
        var n = user(id), c = acc.contacts.filter(function (x) { return x.number === n && x.business; })[0];
        return later(c ? { businessProfileName: c.name, category: c.business.category, description: c.business.description,
          email: c.business.email, website: c.business.website } : null);
      }
    },
    chat: {
      list: function (opts) {
        var chats = acc.chats;
        if (opts && opts.onlyWithUnreadMessage) chats = chats.filter(function (c) { return c.unreadCount > 0; });
        if (opts && opts.onlyGroups) chats = chats.filter(function (c) { return c.id.indexOf('@g.us') > 0; });
        if (opts && opts.withLabels) chats = chats.filter(function (c) {
          return acc.labels.some(function (l) { return opts.withLabels.indexOf(l.id) >= 0 && l.chats.indexOf(c.id) >= 0; });
        });
        return later(chats.map(chatModel));
      },
      get: function (id) { var c = chatOf(id, false); return c ? chatModel(c) : undefined; },
      getMessages: function (id, opts) {
        var c = chatOf(id, false);
        var msgs = c ? c.messages : [];
        if (opts && opts.count > 0) msgs = msgs.slice(-opts.count);
        return later(msgs.map(function (m) { return msgModel(c, m); }));
      },
      getActiveChat: function () { var c = acc.activeChat && chatOf(acc.activeChat, false); return c ? chatModel(c) : undefined; },
      open: function (id) { acc.activeChat = wid(id)._serialized; chatOf(id, true); return later(true); },
      openChatBottom: function (id) { acc.activeChat = wid(id)._serialized; chatOf(id, true); return later(true); },
      sendTextMessage: function (to, text, opts) {
        opts = opts || {};
        var m = { body: text, type: 'chat', linkPreview: !!opts.linkPreview, quotedMsg: opts.quotedMsg, mentionedList: opts.mentionedList };
        return later(send(to, m));
      },
      sendFileMessage: function (to, content, opts) {
        opts = opts || {};
        return later(send(to, { type: opts.type || 'document', body: opts.caption || '', caption: opts.caption, filename: opts.filename,
          isPtt: !!opts.isPtt, isPtv: !!opts.isPtv, mimetype: opts.mimetype, size: String(content || '').length }));
      },
      sendLocationMessage: function (to, opts) {
        return later(send(to, { type: 'location', lat: opts.lat, lng: opts.lng, body: opts.name || '', address: opts.address, url: opts.url }));
      },
      sendVCardContactMessage: function (to, contacts) {
        contacts = [].concat(contacts);
        return later(send(to, { type: 'vcard', body: contacts.map(function (c) { return (c.name || '') + ' ' + user(c.id || c); }).join(', ') }));
      },
      sendCreatePollMessage: function (to, name, choices, opts) {
        return later(send(to, { type: 'poll_creation', pollName: name, body: name, votes: choices.map(function (c) { return { name: c, selectedBy: [] }; }) }));
      },
      getVotes: function (msgId) {
        var f = findMsg(msgId);
        return later(f && f.msg.votes ? f.msg.votes : []);
      },
      deleteMessage: function (chatId, msgId) {
        var c = chatOf(chatId, false), ids = [].concat(msgId).map(function (i) { return (i && i._serialized) || i; });
        if (c) c.messages = c.messages.filter(function (m) { return ids.indexOf(m.id) < 0; });
        return later({ id: ids[0], isDeleted: true });
      },
      markIsRead: function (id) { var c = chatOf(id, true); c.unreadCount = 0; c.markedUnread = false; return later({ wid: wid(id), unreadCount: 0 }); },
      markIsUnread: function (id) { var c = chatOf(id, true); c.markedUnread = true; c.unreadCount = c.unreadCount || 1; return later({ wid: wid(id) }); },
      markIsComposing: function (id) { chatOf(id, true).state = 'composing'; return later(true); },
      markIsRecording: function (id) { chatOf(id, true).state = 'recording'; return later(true); },
      archive: setChat('archived', true), unarchive: setChat('archived', false),
      pin: setChat('pinned', true), unpin: setChat('pinned', false),
      mute: setChat('muted', true), unmute: setChat('muted', false)
    },
    group: {
      getAllGroups: function () {
        return later(acc.groups.filter(function (g) { return g.participants.indexOf(acc.number) >= 0; })
          .map(function (g) { return { id: wid(g.id), name: g.subject, subject: g.subject, groupMetadata: groupModel(g) }; }));
      },
      get: function (id) {
        var g = group(id);
        return later({ id: wid(g.id), name: g.subject, groupMetadata: groupModel(g),
          canSend: g.participants.indexOf(acc.number) >= 0 && (!g.announce || g.admins.indexOf(acc.number) >= 0) });
      },
      getParticipants: function (id) { var g = group(id); return later(g.participants.map(function (n) { return participant(n, g); })); },
      addParticipants: function (id, numbers) {
        var g = group(id), result = {};
        [].concat(numbers).forEach(function (n) {
          var u = user(n);
          if (!exists(u)) { result[wid(u)._serialized] = { code: 404, message: 'not registered' }; return; }
          if (g.participants.indexOf(u) < 0) g.participants.push(u);
          result[wid(u)._serialized] = { code: 200, message: 'added' };
        });
        return later(result);
      },
      getInviteCode: function (id) { return later(group(id).inviteCode); },
      getGroupInfoFromInviteCode: function (code) {
        code = String(code).split('/').pop();
        var g = acc.groups.filter(function (x) { return x.inviteCode === code; })[0];
        if (!g) return Promise.reject(new Error('invalid invite code'));
        return later({ id: wid(g.id), subject: g.subject, desc: g.desc, size: g.participants.length, announce: !!g.announce,
          participants: g.participants.map(function (n) { return participant(n, g); }) });
      },
      join: function (code) {
        code = String(code).split('/').pop();
        var g = acc.groups.filter(function (x) { return x.inviteCode === code; })[0];
        if (!g) return Promise.reject(new Error('invalid invite code'));
        if (g.participants.indexOf(acc.number) < 0) g.participants.push(acc.number);
        return later({ id: wid(g.id) });
      },
      create: function (name, participants) {
        var id = '120363' + Date.now() + '@g.us';
        var members = [acc.number].concat([].concat(participants || []).map(user));
        acc.groups.push({ id: id, subject: name, desc: '', announce: false, inviteCode: 'C' + Date.now(), participants: members, admins: [acc.number], owner: acc.number });
        return later({ gid: wid(id), participants: members.map(function (n) { return { wid: wid(n), code: 200 }; }) });
      }
    },
    community: {
      getAll: function () { return later((acc.communities || []).map(function (c) { return { id: wid(c.id), name: c.subject, subject: c.subject }; })); }
    },
    labels: {
      getAllLabels: function () {
        return later(acc.labels.map(function (l) { return { id: l.id, name: l.name, color: l.color, hexColor: l.color, count: l.chats.length }; }));
      },
      getChatsByLabel: function (labelId) {
        var l = acc.labels.filter(function (x) { return x.id === String(labelId); })[0];
        return later((l ? l.chats : []).map(function (id) { return { number: user(id), name: (chatOf(id, false) || {}).name || user(id) }; }));
      }
    },
    blocklist: {
      all: function () { return acc.blocked.map(wid); }
    },
    profile: {
      getMyProfileInfo: function () { return later({ id: wid(acc.number), pushname: acc.name, name: acc.name, status: acc.status }); },
      setMyProfileName: function (name) { acc.name = name; return later(true); },
      setMyStatus: function (status) { acc.status = status; return later(true); },
      setMyProfilePicture: function (content) { acc.profilePicture = content; return later({ eurl: 'file:///profile/' + acc.number + '.jpg' }); }
    },
    whatsapp: {
      ChatStore: { getModelsArray: function () { return acc.chats.map(chatModel); }, get: function (id) { var c = chatOf(id, false); return c ? chatModel(c) : undefined; } },
      LabelStore: {
        getModelsArray: function () { return acc.labels.map(function (l) { return { id: l.id, name: l.name, hexColor: l.color, count: l.chats.length }; }); },
        get: function (id) {
          var l = acc.labels.filter(function (x) { return x.id === String(id); })[0];
          return l && { id: l.id, name: l.name, labelItemCollection: { _models: l.chats.map(function (c) { return { parentType: 'Chat', parentId: wid(c) }; }) } };
        }
      }
    }
  };
  true;
})();
