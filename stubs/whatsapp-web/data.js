// Stand-in data for the chat web client: the accounts that can sign in, each with its contacts,
// chats, groups, communities, labels, blocked contacts, business profiles and polls.
window.WA_DATA = {
  accounts: [
    {
      number: "5511900000001", name: "Conta Um", status: "Disponível",
      contacts: [
        { number: "5511900000002", name: "Conta Dois", isMyContact: true },
        { number: "5511911112222", name: "Ana", isMyContact: true },
        { number: "5521933334444", name: "Loja Bia", isMyContact: true, business: { category: "Loja", description: "Roupas", email: "bia@loja.test", website: ["http://loja.test"] } }
      ],
      chats: [
        { id: "5511911112222@c.us", name: "Ana", unreadCount: 2, messages: [
          { id: "p1", type: "poll_creation", pollName: "Almoço?", fromMe: true, votes: [ { name: "Sim", selectedBy: ["5511911112222@c.us"] }, { name: "Não", selectedBy: [] } ] },
          { id: "m1", body: "Oi", fromMe: false, type: "chat" },
          { id: "m2", body: "Tudo bem?", fromMe: false, type: "chat" } ] },
        { id: "120363000000000001@g.us", name: "Vendas", unreadCount: 0, messages: [] }
      ],
      groups: [
        { id: "120363000000000001@g.us", subject: "Vendas", desc: "Grupo de vendas", announce: false, inviteCode: "CONVITEVENDAS",
          participants: ["5511900000001", "5511911112222", "5521933334444"], admins: ["5511900000001"], owner: "5511900000001" },
        { id: "120363000000000002@g.us", subject: "Avisos", desc: "", announce: true, inviteCode: "CONVITEAVISOS",
          participants: ["5511900000001", "5511911112222"], admins: ["5511911112222"], owner: "5511911112222" },
        { id: "120363000000000003@g.us", subject: "Bairro", desc: "", announce: false, inviteCode: "CONVITEBAIRRO",
          participants: ["5511911112222"], admins: ["5511911112222"], owner: "5511911112222", joined: false }
      ],
      communities: [ { id: "120363000000000009@g.us", subject: "Comunidade Centro" } ],
      labels: [ { id: "1", name: "Clientes", color: "#ff0000", chats: ["5511911112222@c.us"] } ],
      blocked: ["5531955556666"]
    },
    {
      number: "5511900000002", name: "Conta Dois", status: "Ocupado",
      contacts: [ { number: "5511900000001", name: "Conta Um", isMyContact: true } ],
      chats: [],
      groups: [
        { id: "120363000000000001@g.us", subject: "Vendas", desc: "Grupo de vendas", announce: false, inviteCode: "CONVITEVENDAS",
          participants: ["5511900000001", "5511900000002"], admins: ["5511900000001"], owner: "5511900000001" },
        { id: "120363000000000004@g.us", subject: "Equipe", desc: "", announce: false, inviteCode: "CONVITEEQUIPE",
          participants: ["5511900000002"], admins: ["5511900000002"], owner: "5511900000002" }
      ],
      communities: [], labels: [], blocked: []
    }
  ],
  // Numbers that exist in the service, beside the accounts and their contacts.
  registered: ["5511911112222", "5521933334444", "5531955556666"]
};
